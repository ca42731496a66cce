/*
 * Groups Cert entries with a Date, an optional PackageDateTime that defaults to null, and an MD5
 * string.
 */
using System;
using System.Collections.Generic;

namespace Scanner.Engine.Dto
{
    public class CertPackage
    {
        public DateTime Date { get; set; }
        public List<Cert> Certificates { get; set; }

        public DateTime? PackageDateTime { get; set; }

        public string Md5 { get; set; }
    }
}
