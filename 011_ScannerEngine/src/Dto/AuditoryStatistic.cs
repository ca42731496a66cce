/*
 * Counts the recognised scans of one auditory, keyed by AuditoryId, by blank kind, form and print
 * type, and by problem category. The stored counters are set from outside. The computed members
 * add them into totals, and Auditory.HasIncorrectBlanks compares its expected sum against
 * TotalBlanksCount.
 */
using System;

namespace Scanner.Engine.Dto
{
    public class AuditoryStatistic
    {
        public Guid AuditoryId { get; set; }

        public int All { get; set; }

        // Полный комплект
        public int Registration { get; set; }
        public int Answer1 { get; set; }
        public int Answer2Sh1 { get; set; }
        public int Answer2Sh2 { get; set; }
        public int Dop { get; set; }

        /// <summary>
        /// Sums the four print counters only; Vedomost and Sochinenie are not part of it.
        /// </summary>
        public int AllForms => ShapePpe + ShapePpeOther + Mash18 + Mash1204;

        // Форма проведения
        public int Vedomost { get; set; }
        public int Sochinenie { get; set; }

        // Печать
        public int Mash18 { get; set; }
        public int Mash1204 { get; set; }
        public int ShapePpe { get; set; }
        public int ShapePpeOther { get; set; }

        public int Dubli { get; set; }
        public int Empty { get; set; }
        public int Unknown { get; set; }
        public int FullWorks { get; set; }
        public int NotFullWorks { get; set; }
        public int OtherSubject { get; set; }
        public int OtherStation { get; set; }
        public int Blanks { get; set; }
        public int BlanksGve { get; set; }
        public int NotFullMash { get; set; }
        public int NotFullVedomost { get; set; }
        public string MissingMandatoryForms { get; set; }
        public int StaffForms { get; set; }
        public int WrongGeometry { get; set; }
        public int WrongSequence { get; set; }
        public int QrNotDetected { get; set; }
        public int EanNotDetected { get; set; }
        public int BadFormatWithoutComment { get; set; }
        public int BadFormat { get; set; }

        public int Answer2 => Answer2Sh1 + Answer2Sh2 + Dop;
        /// <summary>
        /// Adds eleven counters. WrongGeometry, QrNotDetected, EanNotDetected and
        /// BadFormatWithoutComment are left out, so raising only those keeps Warnings at zero.
        /// </summary>
        public int Warnings => NotFullWorks + NotFullMash + NotFullVedomost + Dubli + Unknown + Empty + OtherSubject + OtherStation + BadFormat + WrongSequence + StaffForms;
        /// <summary>
        /// Registration 10, Answer1 10, Answer2Sh1 3 and Dop 1 give 24.
        /// </summary>
        public int TotalBlanksCount => Registration + Answer1 + Answer2;
    }
}
