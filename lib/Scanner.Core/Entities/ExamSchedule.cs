using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// One exam of the schedule: a subject of a wave on a date.
    /// </summary>
    public class ExamSchedule
    {
        public ExamSchedule()
        {
            Id = Guid.NewGuid();
        }

        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }

        public int WaveId { get; set; }

        public int SubjectId { get; set; }

        public DateTime Date { get; set; }

        public bool IsAllowed { get; set; }

        public Subject Subject { get; set; }

        public Wave Wave { get; set; }
    }
}
