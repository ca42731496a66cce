using System;

namespace Scanner.Engine.Dto
{
    /// <summary>
    /// Data holds the raw key bytes for ExamId.
    /// </summary>
    public class SymmetricKey
    {
        /// <summary>
        /// ид экзамена 
        /// </summary>
        public Guid ExamId { get; set; }

        /// <summary>
        /// Дата загрузки
        /// </summary>
        public DateTime LoadDateTime { get; set; }

        public byte[] Data { get; set; }

        /// <summary>
        /// Separate from the load time, since a key can be loaded before the token is checked.
        /// </summary>
        public bool TokenChecked { get; set; }
    }
}
