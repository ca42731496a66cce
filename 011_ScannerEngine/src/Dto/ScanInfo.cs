/*
 * Records one scan's id, scan session id, barcode and QR code, scan time and processing duration
 * in milliseconds.
 */
using System;

namespace Scanner.Engine.Dto
{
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
