/*
 * Forwards each request for exams, regions, waves or subjects to the matching source passed into
 * its constructor, adding no caching or processing of its own.
 */
using System.Collections.Generic;
using Scheduler.Core;
using Scheduler.Core.Entities;

namespace Scheduler
{
    public class ScheduleManager : IScheduleManager
    {
        private readonly IRegionSource _regionSource;
        private readonly IWaveSource _waveSource;
        private readonly ISubjectSource _subjectSource;
        private readonly IExamSource _examSource;
        /// <summary>
        /// The four sources are stored as given; each getter calls its source anew, so the
        /// resource-based sources re-read and re-parse GetResource on every call.
        /// </summary>
        public ScheduleManager(IRegionSource regionSource, IWaveSource waveSource, ISubjectSource subjectSource, IExamSource examSource)
        {
            _regionSource = regionSource;
            _waveSource = waveSource;
            _subjectSource = subjectSource;
            _examSource = examSource;
        }

        public List<Exam> GetExams()
        {
            return _examSource.GetExams();
        }

        public List<Region> GetRegions()
        {
            return _regionSource.GetRegions();
        }

        public List<Wave> GetWaves()
        {
            return _waveSource.GetWaves();
        }

        public List<Subject> GetSubjects()
        {
            return _subjectSource.GetSubjects();
        }
    }
}
