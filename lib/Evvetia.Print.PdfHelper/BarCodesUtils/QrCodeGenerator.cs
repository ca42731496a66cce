using System;
using Scheduler.Core.Enums;

namespace BarCodesUtils
{
    /// <summary>
    /// What a blank's QR code carries.
    /// </summary>
    public class QrCodeParam
    {
        public string Barcode { get; set; }
        public string BarcodeC { get; set; }
        public DateTime TmeGeneration { get; set; }
        public string ComputerUniqueHash { get; set; }
        public int RegionCode { get; set; }
        public int StationCode { get; set; }
        public int SubjectCode { get; set; }
        public int PositionNumber { get; set; }
        public int AuditoriumCode { get; set; }
        public bool IsReserve { get; set; }
        public ExamType examType { get; set; }
    }

    public static class QrCodeGenerator
    {
        /// <summary>
        /// Fixed-width fields in a row, like the protocol QR: barcode, barcodeC, region (2), station (4),
        /// auditorium (4), computer position (3), reserve flag (1), subject (2), exam type (2), generation time
        /// (ddMMyyHHmmss), then the computer hash. Example: "1234567890123" "0000000000000" region 7, station
        /// 12, room 34, position 5, not reserve, subject 2, exam type 1 at 05.06.24 09:00:00, hash "AB" give
        /// "12345678901230000000000000070012003400500201050624090000AB".
        /// </summary>
        public static string GetBlankQrData(QrCodeParam p)
        {
            return string.Format("{0}{1}{2:00}{3:0000}{4:0000}{5:000}{6}{7:00}{8:00}{9:ddMMyyHHmmss}{10}",
                p.Barcode,
                p.BarcodeC,
                p.RegionCode,
                p.StationCode,
                p.AuditoriumCode,
                p.PositionNumber,
                p.IsReserve ? "1" : "0",
                p.SubjectCode,
                (int)p.examType,
                p.TmeGeneration,
                p.ComputerUniqueHash);
        }
    }
}
