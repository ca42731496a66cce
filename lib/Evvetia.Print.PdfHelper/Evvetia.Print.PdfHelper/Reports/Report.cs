/*
 * Holds the scanning station's protocol fields as text for BaseBuilder's templates. Exam, Scanner
 * and Reserve are set directly; the other fields are set only through their Set methods.
 */
using System;

namespace Evvetia.Print.PdfHelper.Reports
{
    /// <summary>
    /// Data of the scanning station's technical-readiness protocol (form 01-02). The codes come already
    /// padded to their cells.
    /// </summary>
    public class Report
    {
        /// <summary>
        /// A template field reads these properties by name. If a field names a property that does
        /// not exist, BaseBuilder.GetValue throws ArgumentException.
        /// </summary>
        public string Exam { get; set; }
        public string Scanner { get; set; }
        public string Reserve { get; set; }
        public string Region { get; private set; }
        public string Subject { get; private set; }
        public string CodeMsu { get; private set; }
        public string CodeStation { get; private set; }
        public string DataExam { get; private set; }
        public string ScanStationN { get; private set; }

        public void SetRegion(string region) => Region = region;

        public void SetSubject(string subject) => Subject = subject;

        public void SetCodeMsu(string codeMsu) => CodeMsu = codeMsu;

        public void SetCodeStation(string codeStation) => CodeStation = codeStation;

        /// <summary>
        /// Only the date part is kept, as a two-digit day, a two-digit month and a four-digit year
        /// joined by dots.
        /// </summary>
        public void SetDataExam(DateTime date) => DataExam = date.ToString("dd.MM.yyyy");

        public void SetScanStationN(string number) => ScanStationN = number;
    }
}
