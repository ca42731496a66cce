/*
 * Plain data items that the station's protocols and acts carry: reserve packs, printed variants
 * with their print status, scan sessions with the barcodes read, per-auditorium scan counts and
 * certificate identifiers. None of them has logic; every member is a settable property that the
 * code building a report fills in.
 */
using System;
using System.Collections.Generic;
using Evvetia.Common.Infrastructure.Enums;

namespace Evvetia.ProtocolEntities.Items
{
    public class ReservePack
    {
        public string Name { get; set; }

        public DateTime LoadDate { get; set; }
    }

    /// <summary>
    /// One printed variant in the station print journal.
    /// </summary>
    public class StationPrintEndPrintedKims
    {
        public string PrinterName { get; set; }

        public string Name { get; set; }

        public DateTime StartPrint { get; set; }

        public DateTime EndPrint { get; set; }

        public bool IsAdditionalPrint { get; set; }

        public string StatusMessage { get; set; }

        public int PagesCount { get; set; }

        public string ComputerUniqueValue { get; set; }

        public string ComputerUniqueHash { get; set; }

        public string ContainerName { get; set; }

        public string ContainerSerialNumber { get; set; }

        public string CertificateSubject { get; set; }

        public PrintDocumentStatus PrintStatus { get; set; }

        public DateTime PrintStatusDate { get; set; }
    }

    public class ScanSessionInfo
    {
        /// <summary>
        /// AuditoryCode is a string here, while the acts and protocols keep it as an int.
        /// </summary>
        public string AuditoryCode { get; set; }

        public string ScannerName { get; set; }

        public string DriverType { get; set; }

        public bool HasError { get; set; }

        public string Error { get; set; }

        public DateTime BeginScan { get; set; }

        public DateTime EndScan { get; set; }

        /// <summary>
        /// The barcodes handled in this session; ActScannerReport lists these sessions in
        /// ScanSessions.
        /// </summary>
        public List<BarcodeInfo> Barcodes { get; set; }
    }

    public class BarcodeInfo
    {
        public DateTime ProcessedDateTime { get; set; }

        /// <summary>
        /// A long holding a whole number of milliseconds.
        /// </summary>
        public long ProcessMilliseconds { get; set; }

        public string EanCode { get; set; }

        public string QrCode { get; set; }

        public string ScanType { get; set; }
    }

    public class ScanAuditoriumInfo
    {
        public string AuditoriumCode { get; set; }

        public int Blank1 { get; set; }

        public int Blank2Sh1 { get; set; }

        public int Blank2Sh2 { get; set; }

        public int RegisterBlank { get; set; }

        public int DopBlank2 { get; set; }

        public int Unknown { get; set; }

        public int Dubli { get; set; }

        public int WrongSequence { get; set; }

        /// <summary>
        /// Nullable, unlike BeginScan and EndScan of a session, so an auditorium can be listed
        /// without scan times.
        /// </summary>
        public DateTime? StartScan { get; set; }

        public DateTime? EndScan { get; set; }
    }

    /// <summary>
    /// Identifies a certificate by three strings; ActScannerReport embeds one.
    /// </summary>
    public class CertificateInfo
    {
        public string RegNumber { get; set; }

        public string SerialNumber { get; set; }

        public string Thumbprint { get; set; }
    }
}
