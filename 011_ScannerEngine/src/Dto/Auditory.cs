/*
 * Holds one exam auditory as the scanning engine sees it: entered participant and expected-blank
 * counts, flags, and the scan statistic attached in Statistic. Its computed members add up the
 * nullable expected counts, treating each missing count as zero, and compare them with Statistic
 * to flag a mismatch. Staff and test auditories are recognised only by Code matching constants
 * from Core.ScanConstants.
 */
using System;

namespace Scanner.Engine.Dto
{
    public class Auditory
    {
        public Guid Id { get; set; }

        public Guid ExamId { get; set; }

        public int Code { get; set; }
        
        public int PositionNumber { get; set; }

        public int? ParticipantCount { get; set; }

        public int? Printed { get; set; }

        public int? Absence { get; set; }

        public int? Aborted { get; set; }

        public int? Deleted { get; set; }

        public int? ExpectedBr { get; set; }

        public int? ExpectedA1 { get; set; }

        public int? ExpectedA2Sh1 { get; set; }

        public int? ExpectedA2Sh2 { get; set; }

        public int? ExpectedA2Additional { get; set; }
        
        public DateTime? ExportDateTime { get; set; }

        public bool IgnoreNotifications { get; set; }

        public bool IsStaff => Code == Core.ScanConstants.StaffCode;

        public bool IsTestAuditory => Code == Core.ScanConstants.TestScanCode;

        /// <summary>
        /// Nulls count as zero: Sh1 = 3, Sh2 = null and Additional = 1 give 4.
        /// </summary>
        public int ExpectedA2 => ExpectedA2Sh1.GetValueOrDefault(0) +
                                 ExpectedA2Sh2.GetValueOrDefault(0) +
                                 ExpectedA2Additional.GetValueOrDefault(0);

        public AuditoryStatistic Statistic { get; set; }

        /// <summary>
        /// Reads Statistic, so Statistic must be assigned before this is used; true when the
        /// expected sum differs from the statistic's Registration + Answer1 + Answer2.
        /// </summary>
        public bool HasIncorrectBlanks => ExpectedBlanksCount != Statistic.TotalBlanksCount;

        public int ExpectedBlanksCount => ExpectedBr.GetValueOrDefault(0) +
                                          ExpectedA1.GetValueOrDefault(0) +
                                          ExpectedA2Sh1.GetValueOrDefault(0) +
                                          ExpectedA2Sh2.GetValueOrDefault(0) +
                                          ExpectedA2Additional.GetValueOrDefault(0);

        public bool IsDeleted { get; set; }

        public bool CanExport { get; set; }

        public string ExportForbiddenReason { get; set; }

        public bool ReadyToScan
        {
            get
            {
                // Staff auditories need no entered counts. Any other auditory needs ExpectedBr or
                // ExpectedA1 set, and Absence, Aborted and Deleted all set, zero included.
                if (IsStaff) return true;

                return (ExpectedBr.HasValue || (!ExpectedBr.HasValue && ExpectedA1.HasValue)) &&
                        Absence.HasValue && Aborted.HasValue &&
                        Deleted.HasValue;
            }
        }

        public bool IsChecked { get; set; }

        /// <summary>
        /// Gives the same sum as ExpectedBlanksCount: Br 10, A1 10 and A2 4 give 24.
        /// </summary>
        public int TotalExpectedBlanks =>
            ExpectedBr.GetValueOrDefault(0) +
            ExpectedA1.GetValueOrDefault(0) +
            ExpectedA2;
    }
}
