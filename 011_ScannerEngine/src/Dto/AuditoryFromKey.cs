/*
 * Carries an auditory record: its id, owning exam id, numeric code and participant count.
 */
using System;

namespace Scanner.Engine.Dto
{
    public class AuditoryFromKey
    {
        public Guid Id { get; set; }
        public Guid ExamId { get; set; }
        public int Code { get; set; }
        public int ParticipantCount { get; set; }
    }
}
