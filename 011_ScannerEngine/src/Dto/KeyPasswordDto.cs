using System;

namespace Scanner.Engine.Dto
{
    /// <summary>
    /// Password record tied to an exam date; CreateDate is set separately from ExamDate.
    /// </summary>
    public class KeyPasswordDto
    {
        public int Id { get; set; }

        /// <summary>
        /// Дата экзамена
        /// </summary>
        public DateTime ExamDate { get; set; }

        /// <summary>
        /// Пароль
        /// </summary>
        public string Pass { get; set; }

        /// <summary>
        /// Дата создания
        /// </summary>
        public DateTime CreateDate { get; set; }
    }
}
