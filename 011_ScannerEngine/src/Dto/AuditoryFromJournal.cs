/*
 * Carries an auditory record: its id, owning exam id, numeric code and printed count.
 */
using System;

namespace Scanner.Engine.Dto
{
    public class AuditoryFromJournal
    {
        public Guid Id { get; set; }
        public Guid ExamId { get; set; }
        public int Code { get; set; }
        public int Printed { get; set; }
    }
}
