using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Scanning of one scheduled exam with its rooms.
    /// </summary>
    public class Exam
    {
        public Exam()
        {
            Id = Guid.NewGuid();
            Auditories = new List<Auditory>();
        }

        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        public Guid ExamScheduleId { get; set; }

        public ExamSchedule ExamSchedule { get; set; }

        /// <summary>
        /// Last visited step (Scanner.Engine.Core.ExamState).
        /// </summary>
        public int State { get; set; }

        public DateTime? EndExamDate { get; set; }

        /// <summary>
        /// Reason the exam was ended (Evvetia.Common.Infrastructure.Enums.EndExamReason).
        /// </summary>
        public int? EndExamReason { get; set; }

        public bool ProtocolWasSaved { get; set; }

        public bool ReviseCarriedOut { get; set; }

        public Guid? LastVisitedAuditoryId { get; set; }

        public ICollection<Auditory> Auditories { get; set; }
    }
}
