/*
 * Registers AutoMapper maps from key DTOs to Dbo2 key entities, with Dbo2NumbersDto filled into
 * Dbo2Numbers by the numbers map, and from keys to key info.
 */
using AutoMapper;
using Evvetia.Common.Infrastructure.Dbo2;
using Scanner.Core.Entities;
using Scanner.Engine.Dto;

namespace Scanner.Engine.Mappings
{
    public class KeyDtoProfile : Profile
    {
        public KeyDtoProfile()
        {
            CreateMap<Dbo2KeyDto, Dbo2Key>()
                .ForMember(x => x.Dbo2Numbers, s => s.MapFrom(d => d.Dbo2NumbersDto));
            CreateMap<Dbo2NumbersDto, Dbo2Numbers>();
            CreateMap<Dbo2Key, Dbo2KeyInfo>();
        }
    }
}
