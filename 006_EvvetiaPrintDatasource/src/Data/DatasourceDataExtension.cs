/*
 * Extension methods that turn the codes and exam id held by AuditoriumInfo and ExamInfo into
 * display values. On every call they resolve the matching repository from the Autofac container
 * and look the record up. When no record is found they return an empty string, or null for the
 * alternative date.
 */
using Evvetia.Common.AutofacImpl;
using Evvetia.Extension;
using Evvetia.Print.Datasource.Repository;
using System;

namespace Evvetia.Print.Datasource.Data
{
    public static class DatasourceDataExtension
    {
        public static string GetRegionName(this AuditoriumInfo examInfo)
            => GetRegionName(examInfo.RegionCode);

        public static string GetRegionName(this int regionCode)
        {
            var region = AutofacBuilder.Get<RegionRepository>().Get(regionCode);
            if (region is null)
                return string.Empty;

            return region.RegionName;
        }

        /// <summary>
        /// The wave text comes from the wave record's WaveNameString rather than a plain name
        /// property.
        /// </summary>
        public static string GetWave(this ExamInfo examInfo)
        {
            var wave = AutofacBuilder.Get<WaveRepository>().Get(examInfo.WaveCode);
            if (wave is null)
                return string.Empty;

            return wave.WaveNameString();
        }

        public static string GetSubjectName(this ExamInfo examInfo)
            => GetSubjectName(examInfo.SubjectCode);

        public static string GetSubjectName(this int subjectCode)
        {
            var subject = AutofacBuilder.Get<SubjectRepository>().Get(subjectCode);
            if (subject is null)
                return string.Empty;

            return subject.SubjectName;
        }

        /// <summary>
        /// GetExamDate and GetAlternativeExamDate each query the exam repository separately, so
        /// reading both costs two lookups.
        /// </summary>
        public static string GetExamDate(this ExamInfo examInfo)
        {
            var exam = AutofacBuilder.Get<ExamRepository>().GetExam(examInfo.ExamGlobalId);
            if (exam is null)
                return string.Empty;

            return exam.ExamDate;
        }

        public static DateTime? GetAlternativeExamDate(this ExamInfo examInfo)
        {
            var exam = AutofacBuilder.Get<ExamRepository>().GetExam(examInfo.ExamGlobalId);
            if (exam is null)
                return null;

            return exam.AlternativeExamDate;
        }
    }
}
