/*
 * Builds a subject from one four-field schedule line, reading both enum fields by member name.
 */
using Scheduler.Core.Enums;
using Scheduler.Core.Models;

namespace Scheduler.Core.Entities
{
    /// <summary>
    /// Exam subject. Line: <c>code;name;SubjectType;BlankSetType</c>, the enums by name,
    /// e.g. <c>9;Английский язык;LanguageCodeMei;L</c>.
    /// </summary>
    public class Subject
    {
        public int SubjectCode { get; private set; }

        public string SubjectName { get; private set; }

        public SubjectType SubjectType { get; private set; }

        public BlankSetType BlankSetType { get; private set; }

        public Subject(string line)
        {
            // A blank line leaves code 0, a null name and both enums at their zero values, Common
            // and Unknown.
            if (ScheduleLine.IsBlank(line))
                return;
            var fields = new ScheduleLine(line, 4, 4);
            SubjectCode = fields.Int(0);
            SubjectName = fields.String(1);
            // Enum.TryParse also accepts numbers, and IsDefined then filters them: "1" gives
            // LanguageCodeMei, while "5" throws. Names are case-sensitive.
            SubjectType = fields.Enum<SubjectType>(2);
            BlankSetType = fields.Enum<BlankSetType>(3);
        }
    }
}
