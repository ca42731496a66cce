/*
 * Treats schedules as equal when wave, subject and calendar date match, ignoring the time of day.
 */
using System.Collections.Generic;
using Scanner.Core.Entities;

namespace Scanner.Engine.Helpers
{
    internal class ExamScheduleEqualityComparer : IEqualityComparer<ExamSchedule>
    {
        public bool Equals(ExamSchedule x, ExamSchedule y)
        {
            // A null on either side gives false, both null included.
            if (x == null || y == null) return false;
            return x.WaveId == y.WaveId && x.SubjectId == y.SubjectId && x.Date.Date == y.Date.Date;
        }

        public int GetHashCode(ExamSchedule obj)
        {
            // Hashes only the date part, as Equals does, so entries that differ only in time get
            // the same hash.
            return obj.WaveId.GetHashCode() + obj.SubjectId.GetHashCode() + obj.Date.Date.GetHashCode();
        }
    }
}
