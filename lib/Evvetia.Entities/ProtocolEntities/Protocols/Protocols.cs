/*
 * Two data-only records written at the end of an exam: PrintProtocol from the print station and
 * ProtocolScannerReport from the scanning station. They share the same identity fields (exam type,
 * region, station, auditorium, position, reserve flag, subject, wave, date, software version and
 * computer), and PrintProtocol adds key, playback, reserve-pack and printed data. Neither class
 * holds behaviour or checks its values.
 */
using System;
using System.Collections.Generic;
using Evvetia.Common.Infrastructure.Entities;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.ProtocolEntities.Items;
using Scheduler.Core.Enums;

namespace Evvetia.ProtocolEntities.Protocols
{
    /// <summary>
    /// The station print journal saved at the end of the exam and loaded by the scanning station.
    /// </summary>
    public class PrintProtocol
    {
        public ExamType ExamType { get; set; }

        public int RegionCode { get; set; }

        public int StationCode { get; set; }

        public int AuditoryCode { get; set; }

        public int PositionNumber { get; set; }

        public bool IsReserve { get; set; }

        public int SubjectCode { get; set; }

        public string SubjectName { get; set; }

        public int WaveCode { get; set; }

        public DateTime ExamDate { get; set; }

        public string SoftVersion { get; set; }

        public ComputerInfo ComputerInfo { get; set; }

        public DateTime KeyUploadDate { get; set; }

        public string ComputerUniqueValue { get; set; }

        public string ComputerUniqueHash { get; set; }

        public EndExamReason Reason { get; set; }

        public string PlaybackDevice { get; set; }

        /// <summary>
        /// The playback times are nullable, so null means no recorded time rather than
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? FirstPlaybackTime { get; set; }

        public DateTime? LastPlaybackTime { get; set; }

        public DateTime? StopPlaybackTime { get; set; }

        /// <summary>
        /// No property has an initializer, so these collections start null; a reader must handle
        /// null as well as empty.
        /// </summary>
        public List<ReservePack> ReservePacks { get; set; }

        public StationPrintEndPrintedKims[] Printed { get; set; }

        /// <summary>
        /// NoScanReason.None (0) is what a new object holds, and it is also the value used when no
        /// scanning was done.
        /// </summary>
        public NoScanReason NoScanReason { get; set; }

        public List<ScanSessionInfo> ScanSessions { get; set; }

        public ScanAuditoriumInfo[] Auditoriums { get; set; }
    }

    /// <summary>
    /// The scanning station's end-of-exam report.
    /// </summary>
    public class ProtocolScannerReport
    {
        public ExamType ExamType { get; set; }

        public int RegionCode { get; set; }

        public int StationCode { get; set; }

        public int AuditoryCode { get; set; }

        public int PositionNumber { get; set; }

        public bool IsReserve { get; set; }

        public int SubjectCode { get; set; }

        public string SubjectName { get; set; }

        public int WaveCode { get; set; }

        public DateTime ExamDate { get; set; }

        public string SoftVersion { get; set; }

        public string ComputerUniqueValue { get; set; }

        public string ComputerUniqueHash { get; set; }

        public ComputerInfo ComputerInfo { get; set; }

        /// <summary>
        /// The scanner report ends with the same scan-outcome fields as PrintProtocol
        /// (NoScanReason, Auditoriums, ScanSessions), with the same types.
        /// </summary>
        public NoScanReason NoScanReason { get; set; }

        public ScanAuditoriumInfo[] Auditoriums { get; set; }

        public List<ScanSessionInfo> ScanSessions { get; set; }
    }
}
