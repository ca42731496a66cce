/*
 * Reads a subclass-supplied byte resource line by line, makes one Subject from each line and
 * returns the subjects sorted by SubjectCode.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Scheduler.Core;
using Scheduler.Core.Entities;

namespace Scheduler
{
    public abstract class SubjectSource : ISubjectSource
    {
        protected abstract byte[] GetResource();

        public List<Subject> GetSubjects()
        {
            var subjects = new List<Subject>();
            using (var ms = new MemoryStream(GetResource()))
            {
                using (var reader = new StreamReader(ms))
                {
                    // ReadLine strips the line ending, so a final newline adds no extra entry;
                    // blank lines inside the text still reach the Subject constructor.
                    while (!reader.EndOfStream)
                        subjects.Add(new Subject(reader.ReadLine()));
                }
            }

            return subjects.OrderBy(c => c.SubjectCode).ToList();
        }
    }
}
