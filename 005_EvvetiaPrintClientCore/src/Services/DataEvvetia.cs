/*
 * Holds one read evvetia: its display name, disk path, a per-read GUID, the decoded content, its
 * read status and an optional package placement. Equality is by EvvetiaName alone, and PrintQueue
 * relies on that to drop duplicates.
 */
using System;
using Evvetia.Entities.Entity;

namespace Evvetia.Print.Client.Core.Services
{
    public sealed class DataEvvetia : IEquatable<DataEvvetia>
    {
        public string EvvetiaName { get; set; }

        public string DiskPathEvvetia { get; set; }

        public Guid GuidEvvetia { get; set; }

        public CryptoEvvetia CryptoEvvetia { get; set; }

        public bool ReadSuccessfully { get; set; }

        public bool VariantNotFound { get; set; }

        public Guid? PackageId { get; set; }

        public int PackagePosition { get; set; }

        public override string ToString()
        {
            return EvvetiaName;
        }

        public bool Equals(DataEvvetia other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Two records for files with the same name count as equal even if their paths or GUIDs
            // differ.
            return EvvetiaName == other.EvvetiaName;
        }

        /// <summary>
        /// A null CryptoEvvetia gives a null Header. A CryptoEvvetia that is not a
        /// CryptoEvvetiaHeader makes the cast throw InvalidCastException.
        /// </summary>
        public EvvetiaHeader Header { get { return ((CryptoEvvetiaHeader)CryptoEvvetia)?.EvvetiaHeader; } }

    }
}
