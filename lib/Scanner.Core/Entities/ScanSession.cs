using System;
using System.Collections.Generic;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// One run of the scanner with the sheets it read.
    /// </summary>
    public class ScanSession
    {
        public Guid Id { get; set; }
        public Guid? AuditoryId { get; set; }
        public string ScannerName { get; set; }
        public string DriverType { get; set; }
        public DateTime StartScan { get; set; }
        public DateTime EndScan { get; set; }
        public string Error { get; set; }
        public List<ScanInfo> Scans { get; set; }
    }

    /// <summary>
    /// Barcodes of one sheet read in a scan session.
    /// </summary>
    public class ScanInfo
    {
        public Guid Id { get; set; }
        public Guid ScanSessionId { get; set; }
        public string Barcode { get; set; }
        public string QrCode { get; set; }
        public DateTime ScanTime { get; set; }
        public long ProcessedMilliseconds { get; set; }
    }
}
