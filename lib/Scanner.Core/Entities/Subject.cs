using System.ComponentModel.DataAnnotations.Schema;
using Scheduler.Core.Enums;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// Exam subject; the subject code is the key and is also kept in Code.
    /// </summary>
    public class Subject
    {
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        public BlankSetType BlankSetType { get; set; }

        public string Name { get; set; }

        public int Code { get; set; }
    }
}
