/*
 * Per-code auditory summary: existence, KeyLoaded and JournalLoaded flags, and optional
 * participant and printed counts.
 */
namespace Scanner.Engine.Dto
{
    public class AuditoryInfo
    {
        public int Code { get; set; }

        public bool KeyLoaded { get; set; }

        public bool JournalLoaded { get; set; }

        public bool Exists { get; set; }

        public int? ParticipantCount { get; set; }

        public int? Printed { get; set; }
    }
}
