/*
 * Builds the export folder and file name for print journals and scanner end protocols. Both kinds
 * share one folder per region, station and exam date, and each builds its own file name from the
 * protocol's fields.
 */
using System.IO;
using Evvetia.ProtocolEntities.Protocols;

namespace Evvetia.ProtocolEntities.Extensions
{
    /// <summary>
    /// Where journals and reports are saved on the export drive: PPE_Export\RR_PPPP_yyyyMMdd\name.
    /// </summary>
    public static class ReportExtensions
    {
        public static string GetReportFolder(this PrintProtocol protocol)
        {
            return GetReportFolder(protocol.RegionCode, protocol.StationCode, protocol.ExamDate);
        }

        public static string GetReportName(this PrintProtocol protocol)
        {
            // Unlike the scanner name, this name includes AuditoryCode as four digits, so auditory
            // 21 becomes 0021; a reserve position adds the _Резерв suffix.
            return $"PRINT_JOURNAL_{protocol.RegionCode:00}_{protocol.StationCode:0000}_{protocol.ExamDate:yyyyMMdd}_{protocol.SubjectCode:00}_{protocol.AuditoryCode:0000}_{protocol.PositionNumber:000}{(protocol.IsReserve ? "_Резерв" : "")}.dat";
        }

        public static string GetReportFolder(this ProtocolScannerReport protocol)
        {
            return GetReportFolder(protocol.RegionCode, protocol.StationCode, protocol.ExamDate);
        }

        public static string GetReportName(this ProtocolScannerReport protocol)
        {
            return $"SCAN_END_{protocol.RegionCode:00}_{protocol.StationCode:0000}_{protocol.ExamDate:yyyyMMdd}_{protocol.SubjectCode:00}_{protocol.PositionNumber:000}{(protocol.IsReserve ? "_Резерв" : "")}.dat";
        }

        private static string GetReportFolder(int regionCode, int stationCode, System.DateTime examDate)
        {
            // Returns a relative path with no drive root; widths are minimums, so region 7 and
            // station 3 give PPE_Export\07_0003_ followed by the date.
            return Path.Combine("PPE_Export", $"{regionCode:00}_{stationCode:0000}_{examDate:yyyyMMdd}");
        }
    }
}
