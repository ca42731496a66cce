/*
 * Stored key record for one exam; plain data with no logic of its own.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Exam access key, one per exam.
    /// </summary>
    public class SymmetricKey
    {
        /// <summary>
        /// The program sets ExamId, not the database, and as the key it allows one row per exam.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid ExamId { get; set; }
        public DateTime LoadDateTime { get; set; }
        public byte[] Data { get; set; }
        public bool TokenChecked { get; set; }
    }
}
