/*
 * Represents one exam room: a key made on the client, its code and position, nullable expected and
 * reported counts, and an optional one-to-one statistic row.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Exam room with its expected and counted sheets.
    /// </summary>
    public class Auditory
    {
        public Auditory()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// The Id comes from the constructor, not the database, so it exists before saving and
        /// related rows can use it.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        public Guid ExamId { get; set; }

        public int Code { get; set; }

        public int PositionNumber { get; set; }

        /// <summary>
        /// Nullable counts keep "unknown" distinct from zero.
        /// </summary>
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

        public bool IsDeleted { get; set; }

        public AuditoryStatistic Statistic { get; set; }
    }
}
