using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Room and its participant count as read from the exam key.
    /// </summary>
    public class AuditoryFromKey
    {
        public AuditoryFromKey()
        {
            Id = Guid.NewGuid();
        }

        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }
        public Guid ExamId { get; set; }
        public int Code { get; set; }
        public int ParticipantCount { get; set; }
    }
}
