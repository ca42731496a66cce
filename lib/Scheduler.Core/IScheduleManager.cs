using System.Collections.Generic;
using Scheduler.Core.Entities;

namespace Scheduler.Core
{
    /// <summary>
    /// The four reference lists of the exam schedule: regions, waves, subjects and exams.
    /// </summary>
    public interface IScheduleManager
    {
        List<Exam> GetExams();

        List<Region> GetRegions();

        List<Wave> GetWaves();

        List<Subject> GetSubjects();
    }
}
