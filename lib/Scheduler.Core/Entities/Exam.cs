using System;
using Scheduler.Core.Models;

namespace Scheduler.Core.Entities
{
    /// <summary>
    /// One exam of the schedule: a subject on a date within a wave. Line:
    /// <c>waveCode;subjectCode;dd.MM.yyyy[;dd.MM.yyyy]</c>, the last field the reserve date, may be
    /// left out or empty.
    /// </summary>
    public class Exam
    {
        public int WaveCode { get; private set; }

        public int SubjectCode { get; private set; }

        public DateTime ExamDate { get; private set; }

        public DateTime? AlternativeExamDate { get; private set; }

        public Exam(string line)
        {
            if (ScheduleLine.IsBlank(line))
                return;
            var fields = new ScheduleLine(line, 3, 4);
            WaveCode = fields.Int(0);
            SubjectCode = fields.Int(1);
            ExamDate = fields.Date(2);
            AlternativeExamDate = fields.OptionalDate(3);
        }
    }
}
