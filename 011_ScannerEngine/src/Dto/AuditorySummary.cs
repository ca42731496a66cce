/*
 * Builds a single totals row over a set of auditories. The constructor sums each counter across
 * the given Auditory objects, mostly from their Statistic, and stores the results in nullable
 * properties. Every total is read and written through the base class's GetValue and SetValue,
 * keyed by a property expression. Name is a plain auto-property set to the fixed label "Итого:".
 */
using System.Collections.Generic;
using System.Linq;
using UI.Helpers;

namespace Scanner.Engine.Dto
{
    public class AuditorySummary : PropertyChangedNotification
    {
        /// <summary>
        /// Each total comes from its own LINQ Sum, so the input is enumerated fifteen times, and a
        /// lazy query is re-run each time. A null input leaves every total null through the ?.
        /// operator, while an empty one gives 0 for each. For two auditories with ParticipantCount
        /// 12 and 15, TotalParticipant becomes 27. Sum uses checked arithmetic and throws
        /// OverflowException if a total exceeds the int range.
        /// </summary>
        public AuditorySummary(IEnumerable<Auditory> auditories)
        {
            Name = "Итого:";
            TotalParticipant = auditories?.Sum(a => a.ParticipantCount);
            TotalPrinted = auditories?.Sum(a => a.Printed);
            TotalFullWorks = auditories?.Sum(a => a.Statistic.FullWorks);
            TotalNotFullWorks = auditories?.Sum(a => a.Statistic.NotFullWorks);
            TotalBr = auditories?.Sum(a => a.Statistic.Registration);
            TotalA1 = auditories?.Sum(a => a.Statistic.Answer1);
            TotalA1Sh1 = auditories?.Sum(a => a.Statistic.Answer2Sh1);
            TotalA1Sh2 = auditories?.Sum(a => a.Statistic.Answer2Sh2);
            TotalDop = auditories?.Sum(a => a.Statistic.Dop);
            TotalVed = auditories?.Sum(a => a.Statistic.Vedomost);
            TotalForms = auditories?.Sum(a => a.Statistic.AllForms);
            TotalAbsence = auditories?.Sum(a => a.Absence);
            TotalAborted = auditories?.Sum(a => a.Aborted);
            TotalDeleted = auditories?.Sum(a => a.Deleted);
            TotalSpecial = auditories?.Sum(a => a.Statistic.Warnings);
        }

        /// <summary>
        /// Static factory that returns exactly what the constructor builds, including all-null
        /// totals for a null input.
        /// </summary>
        public static AuditorySummary GetSummary(IEnumerable<Auditory> auditories)
        {
            return new AuditorySummary(auditories);
        }

        /// <summary>
        /// Not routed through SetValue, so changing it bypasses the base class's value store.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Sum of Auditory.ParticipantCount; null only when the summary was built from a null
        /// sequence.
        /// </summary>
        public int? TotalParticipant
        {
            get => GetValue(() => TotalParticipant);
            set => SetValue(() => TotalParticipant, value);
        }

        public int? TotalPrinted
        {
            get => GetValue(() => TotalPrinted);
            set => SetValue(() => TotalPrinted, value);
        }

        public int? TotalFullWorks
        {
            get => GetValue(() => TotalFullWorks);
            set => SetValue(() => TotalFullWorks, value);
        }
        
        public int? TotalNotFullWorks
        {
            get => GetValue(() => TotalNotFullWorks);
            set => SetValue(() => TotalNotFullWorks, value);
        }
        
        public int? TotalBr
        {
            get => GetValue(() => TotalBr);
            set => SetValue(() => TotalBr, value);
        }

        public int? TotalA1
        {
            get => GetValue(() => TotalA1);
            set => SetValue(() => TotalA1, value);
        }

        public int? TotalA1Sh1
        {
            get => GetValue(() => TotalA1Sh1);
            set => SetValue(() => TotalA1Sh1, value);
        }

        public int? TotalA1Sh2
        {
            get => GetValue(() => TotalA1Sh2);
            set => SetValue(() => TotalA1Sh2, value);
        }

        public int? TotalDop
        {
            get => GetValue(() => TotalDop);
            set => SetValue(() => TotalDop, value);
        }

        public int? TotalVed
        {
            get => GetValue(() => TotalVed);
            set => SetValue(() => TotalVed, value);
        }

        public int? TotalForms
        {
            get => GetValue(() =>TotalForms);
            set => SetValue(() =>TotalForms, value);
        }
        
        public int? TotalAbsence
        {
            get => GetValue(() => TotalAbsence);
            set => SetValue(() => TotalAbsence, value);
        }
        
        public int? TotalAborted
        {
            get => GetValue(() => TotalAborted);
            set => SetValue(() => TotalAborted, value);
        }
        
        public int? TotalDeleted
        {
            get => GetValue(() => TotalDeleted);
            set => SetValue(() => TotalDeleted, value);
        }
        
        /// <summary>
        /// Taken from Statistic.Warnings across all auditories.
        /// </summary>
        public int? TotalSpecial
        {
            get => GetValue(() => TotalSpecial);
            set => SetValue(() => TotalSpecial, value);
        }
    }
}
