/*
 * Reports key and journal loading status: whether the key loaded, the token was checked and
 * journals loaded, how many, and the auditories.
 */
using System.Collections.Generic;

namespace Scanner.Engine.Dto
{
    public class KeyAndJournalsState
    {
        public bool KeyLoaded { get; set; }
        public bool TokenChecked { get; set; }
        public bool JournalsLoaded { get; set; }
        public int JournalsLoadedCount { get; set; }

        /// <summary>
        /// Список аудиторий для отображения в конфиге
        /// </summary>
        public List<AuditoryInfo> Auditories { get; set; }
    }
}
