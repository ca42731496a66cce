/*
 * Treats two exams as the same schedule entry when wave, subject and date text all match, ignoring
 * the global id.
 */
using System.Collections.Generic;
using Evvetia.Print.Datasource.Data;

namespace Evvetia.Print.Datasource.Helpers
{
    internal class ExamScheduleEqualityComparer : IEqualityComparer<Exam>
    {
        public bool Equals(Exam x, Exam y)
        {
            if ((x == null) || (y == null))
                return false;

            return (x.WaveCode == y.WaveCode) && (x.SubjectCode == y.SubjectCode) && (x.ExamDate == y.ExamDate);
        }

        public int GetHashCode(Exam obj)
        {
            unchecked
            {
                // Wave 1, subject 2 gives 397 ^ 2 = 399, then 158403 XOR the date hash; unchecked
                // lets overflow wrap.
                var hashCode = (obj.WaveCode * 397) ^ obj.SubjectCode;
                hashCode = (hashCode * 397) ^ obj.ExamDate.GetHashCode();
                return hashCode;
            }
        }
    }
}
