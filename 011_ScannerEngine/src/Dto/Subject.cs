/*
 * Subject entry whose FullName joins code and name; for example, code 2 and name Math give "2 -
 * Math".
 */
using Scheduler.Core.Enums;

namespace Scanner.Engine.Dto
{
    public class Subject
    {
        public int Id { get; set; }

        public BlankSetType BlankSetType { get; set; }

        public int Code { get; set; }

        public string Name { get; set; }

        public string FullName => $"{Code} - {Name}";
    }
}
