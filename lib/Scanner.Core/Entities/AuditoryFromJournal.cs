using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Room and its printed count as read from a print-station journal.
    /// </summary>
    public class AuditoryFromJournal
    {
        public AuditoryFromJournal()
        {
            Id = Guid.NewGuid();
        }

        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }
        public Guid ExamId { get; set; }
        public int Code { get; set; }
        public int Printed { get; set; }
    }
}
