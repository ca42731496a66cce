/*
 * Configures AutoMapper to flatten exam info into ExamInfoParam, pulling most fields from the
 * nested auditorium record.
 */
using AutoMapper;
using Evvetia.Print.Datasource.Data;
using PdfPageModifier.Params;

namespace Evvetia.Print.Client.Core.MappersProfile
{
    public class ExamTypeProfile : Profile
    {
        public ExamTypeProfile()
        {
            // The exam date is read through AuditoriumInfo.ExamInfo, so it depends on that
            // back-reference being loaded, and the subject name comes from GetSubjectName on the
            // source. Destination members with non-public setters are ignored, so AutoMapper
            // neither fills them nor reports them as unmapped.
            CreateMap<ExamInfo, ExamInfoParam>()
                .ForMember(d => d.ExamDate,
                    opt => opt.MapFrom(s => s.AuditoriumInfo.ExamInfo.ExamDateDate))
                .ForMember(d => d.RegionCode,
                    opt => opt.MapFrom(s => s.AuditoriumInfo.RegionCode))
                .ForMember(d => d.StationCode,
                    opt => opt.MapFrom(s => s.AuditoriumInfo.StationCode))
                .ForMember(d => d.SubjectCode,
                    opt => opt.MapFrom(s => s.SubjectCode))
                .ForMember(d => d.PositionNumber,
                    opt => opt.MapFrom(s => s.AuditoriumInfo.PositionNumber))

                .ForMember(d => d.IsReserve,
                    opt => opt.MapFrom(s => s.AuditoriumInfo.IsReserve))

                .ForMember(d => d.AuditoriumCode,
                    opt => opt.MapFrom(s => s.AuditoriumInfo.AuditoriumCode))

                .ForMember(d => d.SubjectName,
                    opt => opt.MapFrom(s => s.GetSubjectName()))
                .IgnoreAllPropertiesWithAnInaccessibleSetter();
        }
    }
}
