using System;

namespace Scanner.Engine.Dto
{
    /// <summary>
    /// Wave and Subject are navigation objects; WaveId and SubjectId hold the keys.
    /// </summary>
    public class ExamSchedule
    {
        public Guid Id { get; set; }
        public int WaveId { get; set; }
        public int SubjectId { get; set; }
        public DateTime Date { get; set; }
        
        public Subject Subject { get; set; }
        public Wave Wave { get; set; }
        
        /// <summary>
        /// Разрешен ли доступ к экзамену
        /// Если стоит false, то значит доступ запрещен
        /// </summary>
        public bool IsAllowed { get; set; }
    }
}
