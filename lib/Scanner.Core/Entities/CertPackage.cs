using System;
using System.Collections.Generic;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Certificate package of a region loaded on the station.
    /// </summary>
    public class CertPackage
    {
        public int Id { get; set; }
        public DateTime? PackageDateTime { get; set; }
        public string Md5 { get; set; }
        public int Region { get; set; }
        public List<Certificate> Certificates { get; set; }
    }

    /// <summary>
    /// One certificate (DER bytes) of a package.
    /// </summary>
    public class Certificate
    {
        public int Id { get; set; }
        public int CertPackageId { get; set; }
        public byte[] Data { get; set; }
    }
}
