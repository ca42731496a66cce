/*
 * Turns an Exam entity into an ExamView by flattening the schedule's date, subject and wave and
 * casting the numeric state to ExamState. Once the member maps have run, it computes the auditory
 * count and the work totals from the exam's auditories.
 */
using System.Linq;
using AutoMapper;
using Scanner.Core.Entities;
using Scanner.Engine.Core;
using Scanner.Engine.Dto;

namespace Scanner.Engine.Mappings
{
    class ExamProfile : Profile
    {
        public ExamProfile()
        {
            CreateMap<Exam, ExamView>()
                .ForMember(d => d.ExamDate, o => o.MapFrom(s => s.ExamSchedule.Date))
                .ForMember(d => d.Subject, o => o.MapFrom(s => s.ExamSchedule.Subject))
                .ForMember(d => d.Wave, o => o.MapFrom(s => s.ExamSchedule.Wave))
                .ForMember(d => d.LastVisitedStep, o => o.MapFrom(s => (ExamState)s.State))
                .ForMember(d=>d.Closed, o=>o.MapFrom(s=>s.EndExamDate.HasValue))
                .ForMember(d => d.EndExamReason, o => o.MapFrom(s => s.EndExamReason))
                .ForMember(d => d.ProtocolWasSaved, o => o.MapFrom(s => s.ProtocolWasSaved))
                .AfterMap((s, d) =>
                {
                    // Deleted auditories and the test-scan auditory are left out of the count and
                    // out of both sums.
                    var auditories = s.Auditories.Where(a => !a.IsDeleted && a.Code != ScanConstants.TestScanCode).ToList();

                    d.AuditoryCount = auditories.Count;
                    d.FullWorks = auditories.Any()
                        ? auditories.Sum(a => a.Statistic.FullWorks)
                        : 0;
                    // For each auditory, ExpectedBr is used when it is above zero, otherwise
                    // ExpectedA1, with nulls read as zero. For example, Br null and A1 25 gives
                    // 25, while Br 30 gives 30.
                    d.ExpectedWorks = auditories.Any()
                        ? auditories.Sum(a => a.ExpectedBr.GetValueOrDefault(0) > 0 ? a.ExpectedBr.GetValueOrDefault(0) : a.ExpectedA1.GetValueOrDefault(0))
                        : 0;
                });
        }
    }
}
