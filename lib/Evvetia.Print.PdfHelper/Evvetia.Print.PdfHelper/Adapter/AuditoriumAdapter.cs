/*
 * Holds one auditorium's counts and times for the end-of-scanning protocol and has no behaviour. A
 * new instance has every count at 0, both scan times at null, and the two strings and the tuple at
 * null.
 */
using System;

namespace Evvetia.Print.PdfHelper.Adapter
{
    /// <summary>
    /// One auditorium's row of the end-of-scanning protocol.
    /// </summary>
    public class AuditoriumAdapter
    {
        /// <summary>
        /// AuditoriumCode and TimeUnload are strings, so they hold text already formatted for the
        /// form, not values to compute with.
        /// </summary>
        public string AuditoriumCode { get; set; }
        public string TimeUnload { get; set; }
        public int Blank1 { get; set; }
        public int Blank2Sheet1 { get; set; }
        public int Blank2Sheet2 { get; set; }
        public int RegisterBlank { get; set; }
        public int DopBlank2 { get; set; }
        public int BadFormat { get; set; }
        public int ExportForbidden { get; set; }
        public int Unknown { get; set; }
        public int Dubli { get; set; }
        public int Ved { get; set; }
        public int Mash1204 { get; set; }
        public int Mash18 { get; set; }
        public int PpeFormControl { get; set; }
        public int PpeFormOther { get; set; }
        public int WrongSequence { get; set; }
        /// <summary>
        /// Nullable so that an auditorium with no recorded scan can leave its start and end unset.
        /// </summary>
        public DateTime? StartScan { get; set; }
        public DateTime? EndScan { get; set; }
        public Tuple<int, int, int> RegisterBlank1Blank2 { get; set; }
    }
}
