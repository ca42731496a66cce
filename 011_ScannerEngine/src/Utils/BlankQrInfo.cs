using System;
using System.Globalization;
using Scheduler.Core.Enums;

namespace Scanner.Engine.Utils
{
    /// <summary>
    /// Data of a blank's QR code as written by BarCodesUtils.QrCodeGenerator.GetBlankQrData: fixed-width
    /// fields barcode (13), barcodeC (13), region (2), station (4), room (4), computer position (3),
    /// reserve flag (1), subject (2), exam type (2), generation time (ddMMyyHHmmss), then the hash of
    /// the print station's computer.
    /// </summary>
    public class BlankQrInfo
    {
        private const int FixedLength = 56;

        /// <summary>
        /// Key of the scan the QR code was read from.
        /// </summary>
        public Guid Key { get; private set; }

        /// <summary>
        /// Print station that made the blank (hash of its computer).
        /// </summary>
        public string StationGuid { get; private set; }

        public ExamType ExamType { get; private set; }

        public int SubjectCode { get; private set; }

        public string Barcode { get; private set; }

        public QrStationInfo QrStationInfo { get; private set; }

        /// <summary>
        /// Reads a blank QR code; null when it is not one.
        /// </summary>
        public static BlankQrInfo Parse(Guid key, string qr)
        {
            if (string.IsNullOrEmpty(qr) || qr.Length < FixedLength)
                return null;
            for (var i = 0; i < FixedLength; i++)
                if (!char.IsDigit(qr[i]))
                    return null;
            if (!DateTime.TryParseExact(qr.Substring(44, 12), "ddMMyyHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                return null;

            return new BlankQrInfo
            {
                Key = key,
                Barcode = qr.Substring(0, 13),
                QrStationInfo = new QrStationInfo
                {
                    Region = qr.Substring(26, 2),
                    Ppe = qr.Substring(28, 4),
                    Auditory = int.Parse(qr.Substring(32, 4)),
                    StationNumber = int.Parse(qr.Substring(36, 3)),
                    IsReserve = qr[39] == '1'
                },
                SubjectCode = int.Parse(qr.Substring(40, 2)),
                ExamType = (ExamType)int.Parse(qr.Substring(42, 2)),
                StationGuid = qr.Substring(FixedLength)
            };
        }
    }

    /// <summary>
    /// Where a blank was printed: region and PPE as written in the QR code ("07", "0012"), room,
    /// computer position and reserve flag.
    /// </summary>
    public class QrStationInfo
    {
        public string Region { get; set; }

        public string Ppe { get; set; }

        public int Auditory { get; set; }

        public int StationNumber { get; set; }

        public bool IsReserve { get; set; }
    }
}
