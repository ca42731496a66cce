/*
 * Records one exam's readiness checks, where each nullable flag is true, false, or null for "not
 * yet checked". It also keeps the scanner name and three certificate fields as text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Readiness checklist of one exam; null flags mean "not checked yet".
    /// </summary>
    public class ExamCheckList
    {
        /// <summary>
        /// Keyed by the exam's Id, not a generated value, so an exam has at most one checklist row.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid ExamId { get; set; }

        public bool? SystemDateTimeChecked { get; set; }
        public string ScannerName { get; set; }
        public bool? ScannerCalibrationCompleted { get; set; }
        public bool? TestScanCompleted { get; set; }
        public bool? CertificatePackageLoaded { get; set; }
        public bool? TokenChecked { get; set; }
        public bool? ProtocolSaved { get; set; }
        public string RegNumber { get; set; }
        public string SerialNumber { get; set; }
        public string Thumbprint { get; set; }
    }
}
