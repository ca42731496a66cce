using System;
using System.Collections.Generic;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Print.PdfHelper.Adapter;

namespace Evvetia.Print.PdfHelper.Reports
{
    /// <summary>
    /// Data of the end-of-scanning protocol (forms 15 and 15-01): the station fields of Report, the scan
    /// times as four digit cells (hours tens, units, minutes tens, units) and one row per auditorium.
    /// </summary>
    public class Protocol : Report
    {
        public EndExamReason Reason { get; set; }
        public Tuple<int, int, int, int> BeginScan { get; set; }
        public Tuple<int, int, int, int> EndScan { get; set; }
        public bool RevisionCarriedOut { get; set; }
        public List<AuditoriumAdapter> Auditoriums { get; } = new List<AuditoriumAdapter>();
    }
}
