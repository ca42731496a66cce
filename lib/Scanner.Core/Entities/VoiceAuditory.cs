using System;
using System.Collections.Generic;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Room of the oral part with its recorded KIMs.
    /// </summary>
    public class VoiceAuditory
    {
        public int Id { get; set; }
        public Guid ExamId { get; set; }
        public int Region { get; set; }
        public int Ppe { get; set; }
        public int AuditoryCode { get; set; }
        public List<VoiceEvvetia> Kims { get; set; }
    }

    /// <summary>
    /// Recorded KIM of an oral-part room.
    /// </summary>
    public class VoiceEvvetia
    {
        public int Id { get; set; }
        public int VoiceAuditoryId { get; set; }
        public string Number { get; set; }
        public string FullFileName { get; set; }
    }
}
