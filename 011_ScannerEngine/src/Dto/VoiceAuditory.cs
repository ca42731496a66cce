/*
 * Links an auditory code with its exam, region and Ppe values and a list of VoiceEvvetia entries.
 */
using System;
using System.Collections.Generic;

namespace Scanner.Engine.Dto
{
    public class VoiceAuditory
    {
        public int Id { get; set; }

        public Guid ExamId { get; set; }

        public int Region { get; set; }

        public int Ppe { get; set; }
        
        /// <summary>
        /// код аудитории
        /// </summary>
        public int AuditoryCode { get; set; }
        
        /// <summary>
        /// Virtual, so derived types may override it.
        /// </summary>
        public virtual List<VoiceEvvetia> Kims { get; set; }
    }
}
