/*
 * Maps scheduler entities for exams, regions, waves and subjects to their print data counterparts
 * through AutoMapper, mostly copying same-named members. Exam dates become dot-separated
 * day.month.year strings, and each mapped exam receives a running number.
 */
using AutoMapper;
using Scheduler.Core.Entities;

namespace Evvetia.Print.Datasource.Profiles
{
    public class SchedulerProfile : Profile
    {
        public SchedulerProfile()
        {
            // Captured by the exam map's AfterMap closure, so numbering starts at 1 and continues
            // across every mapping call for as long as this profile's configuration lives: the
            // first exam gets 1, the next 2.
            var id = 1;

            CreateMap<Exam, Data.Exam>()
                .ForMember(d => d.WaveCode, opt => opt.MapFrom(s => s.WaveCode))
                .ForMember(d => d.SubjectCode, opt => opt.MapFrom(s => s.SubjectCode))
                .ForMember(d => d.ExamDate, opt => opt.MapFrom(s => string.Format("{0:dd.MM.yyyy}", s.ExamDate)))
                .ForMember(d => d.AlternativeExamDate, opt => opt.MapFrom(s => s.AlternativeExamDate))
                .AfterMap((src, dest) => dest.ExamGlobalId = id++);

            CreateMap<Region, Data.Region>()
                .ForMember(d => d.RegionCode, opt => opt.MapFrom(s => s.RegionCode))
                .ForMember(d => d.RegionName, opt => opt.MapFrom(s => s.RegionName))
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            CreateMap<Wave, Data.Wave>()
                .ForMember(d => d.WaveCode, opt => opt.MapFrom(s => s.WaveCode))
                .ForMember(d => d.WaveName, opt => opt.MapFrom(s => s.WaveName));

            CreateMap<Subject, Data.Subject>()
                .ForMember(d => d.SubjectCode, opt => opt.MapFrom(s => s.SubjectCode))
                .ForMember(d => d.SubjectName, opt => opt.MapFrom(s => s.SubjectName))
                .ForMember(d => d.SubjectType, opt => opt.MapFrom(s => s.SubjectType))
                .ForMember(d => d.BlankSetType, opt => opt.MapFrom(s => s.BlankSetType))
                .IgnoreAllSourcePropertiesWithAnInaccessibleSetter();
        }
    }
}
