/*
 * Data classes for saved technical-readiness acts. ActScannerReport derives from the abstract
 * ActReport, whose KnownType lets a data-contract serializer write and read it through an
 * ActReport reference, and it builds its own file name. ActStationClientReport does not derive
 * from ActReport, so it has no file-name method and cannot be handled as an ActReport.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Evvetia.Common.Infrastructure.Entities;
using Evvetia.ProtocolEntities.Items;
using Scheduler.Core.Enums;

namespace Evvetia.ProtocolEntities.Acts
{
    /// <summary>
    /// A saved act; the serializer writes it as ActReport, so each kind is listed here.
    /// </summary>
    [KnownType(typeof(ActScannerReport))]
    public abstract class ActReport
    {
        /// <summary>
        /// Each concrete act supplies the file name it is saved under.
        /// </summary>
        public abstract string GetReportName();
    }

    /// <summary>
    /// Act of technical readiness of a scanning station.
    /// </summary>
    public class ActScannerReport : ActReport
    {
        public CertificateInfo CertificateInfo { get; set; }

        public string CertificatePackageHash { get; set; }

        public DateTime? CertificatePackageCreateTime { get; set; }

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

        public List<ScanSessionInfo> ScanSessions { get; set; }

        public override string GetReportName()
        {
            // Each number is padded to a minimum width; for example, region 5, station 12, subject
            // 3, position 7 and a reserve station give
            // ACT_TECH_READY_05_0012_<yyyyMMdd>_03_007_Резерв.dat. AuditoryCode is not part of the
            // name, so two acts that differ only in auditory get the same name.
            return $"ACT_TECH_READY_{RegionCode:00}_{StationCode:0000}_{ExamDate:yyyyMMdd}_{SubjectCode:00}_{PositionNumber:000}{(IsReserve ? "_Резерв" : "")}.dat";
        }
    }

    /// <summary>
    /// Act of a station client (the DBO2 act).
    /// </summary>
    public class ActStationClientReport
    {
        public ExamType ExamType { get; set; }

        public int RegionCode { get; set; }

        public int StationCode { get; set; }

        public int AuditoryCode { get; set; }

        public int PositionNumber { get; set; }

        public bool IsReserve { get; set; }

        public int SubjectCode { get; set; }

        public string SubjectName { get; set; }

        public string SoftVersion { get; set; }

        public string ComputerUniqueValue { get; set; }

        public string ComputerUniqueHash { get; set; }

        public ComputerInfo ComputerInfo { get; set; }

        /// <summary>
        /// The station-client act carries a creation date and has no exam date.
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
