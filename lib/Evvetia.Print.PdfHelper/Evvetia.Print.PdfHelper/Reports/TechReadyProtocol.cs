/*
 * Carries the print station's readiness data as plain properties that a template reads by name.
 * Strings are printed as they are, and a null prints as empty text.
 */
namespace Evvetia.Print.PdfHelper.Reports
{
    /// <summary>
    /// Data of the print station's technical-readiness protocol (form 01-01).
    /// </summary>
    public class TechReadyProtocol
    {
        public string Region { get; set; }
        public string Station { get; set; }
        public string MsuCode { get; set; }
        public string Auditorium { get; set; }
        public string Subjectcode { get; set; }
        public string Examdate { get; set; }
        public string Subjectname { get; set; }
        public string Printer { get; set; }
        public string Papper1 { get; set; }
        public string Papper15 { get; set; }
        public string DocumentCreate { get; set; }
        public string PositionNumber { get; set; }
        public string IsReserve { get; set; }
        public string FullPackageFileName { get; set; }
        public string FullPackageLoadDate { get; set; }
        public string DeviceInfo { get; set; }
        public string ScannerName { get; set; }
        /// <summary>
        /// When a template field names one of these flags, it prints as да or нет, and any format
        /// given in the field is ignored.
        /// </summary>
        public bool IsListening { get; set; }
        public bool IsScanning { get; set; }
        public bool IsScanAllowed { get; set; }
        public bool IsEge { get; set; }
    }
}
