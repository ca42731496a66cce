/*
 * Token and key-container details exposed as a CSP provider, with Title taken from RegNumber.
 * Equals(Token) compares titles ordinally and returns false for a null argument. It needs this
 * instance's RegNumber to be non-null, and it overloads rather than overrides Equals(object).
 */
using System;
using Evvetia.Crypto.Interfaces;
using UI.Helpers;

namespace Scanner.Engine.Dto
{
    public class Token : PropertyChangedNotification, ICspProvider
    {
        public int Id { get; set; }

        public string Title => RegNumber;

        public string Provider { get; set; }

        public int ProviderNumber { get; set; }

        public string Container { get; set; }

        public string UNIQUE_CONTAINER { get; set; }

        public int RegionCode { get; set; }

        public int StationCode { get; set; }

        public byte[] Pfx { get; set; }

        public string RegNumber { get; set; }

        public string FileName { get; set; }

        public byte[] TokenBinary { get; set; }

        public bool Equals(Token other)
        {
            return Title.Equals(other?.Title);
        }
    }
}
