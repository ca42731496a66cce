/*
 * Maps stations between entity and DTO, using StationTypeConverter for the entity-to-DTO
 * direction, and maps key-password entities to their DTO.
 */
using AutoMapper;

namespace Scanner.Engine.Mappings
{
    public class StationProfile : Profile
    {
        public StationProfile()
        {
            CreateMap<Scanner.Core.Entities.Station, Scanner.Engine.Dto.Station>().ConvertUsing<StationTypeConverter>();
            CreateMap<Scanner.Engine.Dto.Station, Scanner.Core.Entities.Station>()
                .ForMember(d=>d.IsLocked, o=>o.MapFrom(s=>!s.CanChangeRegion))
                ;
            CreateMap<Scanner.Core.Entities.KeyPassword, Scanner.Engine.Dto.KeyPasswordDto>();
        }
    }
}
