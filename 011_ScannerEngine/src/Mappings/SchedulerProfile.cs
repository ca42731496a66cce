/*
 * Converts scheduler entities into the scanner's own schedule, region, wave and subject entities.
 * Along the way it renames the scheduler's code and name fields to Id and Name, so scheduler codes
 * become the scanner entities' identifiers. It then maps those scanner entities onto engine DTOs
 * by matching names.
 */
using AutoMapper;
using Scheduler.Core.Entities;

namespace Scanner.Engine.Mappings
{
    public class SchedulerProfile : Profile
    {
        public SchedulerProfile()
        {
            CreateMap<Scheduler.Core.Entities.Exam, Scanner.Core.Entities.ExamSchedule>()
                .ForMember(d => d.WaveId, opt => opt.MapFrom(s => s.WaveCode))
                .ForMember(d => d.SubjectId, opt => opt.MapFrom(s => s.SubjectCode))
                .ForMember(d => d.Date, opt => opt.MapFrom(s => s.ExamDate));

            // Region Id comes from RegionCode. Destination properties that have no accessible
            // setter are skipped rather than left unmapped.
            CreateMap<Scheduler.Core.Entities.Region, Scanner.Core.Entities.Region>()
                .ForMember(d => d.Id, opt => opt.MapFrom(s => s.RegionCode))
                .ForMember(d => d.Name, opt => opt.MapFrom(s => s.RegionName))
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            CreateMap<Scheduler.Core.Entities.Wave, Scanner.Core.Entities.Wave>()
                .ForMember(d => d.Id, opt => opt.MapFrom(s => s.WaveCode))
                .ForMember(d => d.Name, opt => opt.MapFrom(s => s.WaveName));

            // SubjectCode fills both Id and Code on the scanner subject.
            CreateMap<Scheduler.Core.Entities.Subject, Scanner.Core.Entities.Subject>()
                .ForMember(d => d.Id, opt => opt.MapFrom(s => s.SubjectCode))
                .ForMember(d => d.BlankSetType, opt => opt.MapFrom(s => s.BlankSetType))
                .ForMember(d => d.Name, opt => opt.MapFrom(s => s.SubjectName))
                .ForMember(d => d.Code, opt => opt.MapFrom(s => s.SubjectCode))
                .IgnoreAllSourcePropertiesWithAnInaccessibleSetter();

            CreateMap<Scanner.Core.Entities.Region, Scanner.Engine.Dto.Region>();
            CreateMap<Scanner.Core.Entities.Subject, Scanner.Engine.Dto.Subject>();
            CreateMap<Scanner.Core.Entities.Wave, Scanner.Engine.Dto.Wave>();
            CreateMap<Scanner.Core.Entities.ExamSchedule, Scanner.Engine.Dto.ExamSchedule>();
        }
    }
}
