/*
 * Records one scanning session: scanner, driver, start and end times, error text and collected
 * scans.
 */
using System;
using System.Collections.Generic;

namespace Scanner.Engine.Dto
{
    public class ScanSession
    {
        public ScanSession()
        {
            // New sessions start with an empty list rather than null.
            Scans = new List<ScanInfo>();
        }
        public Guid Id { get; set; }
        public Guid? AuditoryId { get; set; }
        public string ScannerName  { get; set; }
        public string DriverType { get; set; }
        public DateTime StartScan { get; set; }
        public DateTime EndScan { get; set; }
        /// <summary>
        /// Null or empty Error counts as no error.
        /// </summary>
        public bool HasError => !string.IsNullOrEmpty(Error);
        public string Error { get; set; }
        public List<ScanInfo> Scans { get; set; }
    }
}
