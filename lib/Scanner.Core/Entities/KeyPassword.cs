using System;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Key password of an exam date.
    /// </summary>
    public class KeyPassword
    {
        public int Id { get; set; }
        public DateTime ExamDate { get; set; }
        public string Pass { get; set; }
        public DateTime CreateDate { get; set; }
    }
}
