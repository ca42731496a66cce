/*
 * Turns a byte resource supplied by a subclass into a list of Exam objects, one per text line,
 * kept in the order the lines appear.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Scheduler.Core;
using Scheduler.Core.Entities;

namespace Scheduler
{
    public abstract class ExamSource : IExamSource
    {
        /// <summary>
        /// Subclasses supply the raw text; an empty array yields an empty list.
        /// </summary>
        protected abstract byte[] GetResource();

        public List<Exam> GetExams()
        {
            var exams = new List<Exam>();
            using (var ms = new MemoryStream(GetResource()))
            {
                using (var reader = new StreamReader(ms))
                {
                    while (!reader.EndOfStream)
                        exams.Add(new Exam(reader.ReadLine()));
                }
            }

            return exams.ToList();
        }
    }
}
