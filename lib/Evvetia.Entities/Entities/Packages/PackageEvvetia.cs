using System;
using System.Collections.Generic;

namespace Evvetia.Entities.Packages
{
    /// <summary>
    /// One variant file inside a package.
    /// </summary>
    public class PackageEvvetia
    {
        public string FileName { get; set; }

        public byte[] Evvetia { get; set; }
    }

    /// <summary>
    /// Тип пакета: обычный или замена.
    /// </summary>
    public enum PackageType
    {
        AvalibleForPrinting = 0,
        Replacement = 1
    }

    public class PackageMetadata
    {
        public int RegionCode { get; set; }

        public int SubjectCode { get; set; }

        public DateTime ExamDate { get; set; }

        public PackageType PackageType { get; set; }

        public string PackageNumber { get; set; }

        public int EvvetiaCount { get; set; }
    }

    /// <summary>
    /// The variant files of a package.
    /// </summary>
    public class EvvetiaPackage
    {
        public IEnumerable<PackageEvvetia> PackageEvvetia { get; set; }
    }

    public class FullPackageMetadata
    {
        public int RegionCode { get; set; }

        public int SubjectCode { get; set; }

        public DateTime ExamDate { get; set; }

        /// <summary>
        /// Variant numbers of the full package in the order they stand in it.
        /// </summary>
        public IEnumerable<string> EvvetiaNumbers { get; set; }

        public int PackageCount { get; set; }

        /// <summary>
        /// MD5 of the package data; keys name the full package they open by it.
        /// </summary>
        public string Md5Hash { get; set; }
    }
}
