/*
 * Registers AutoMapper conversions in both directions between the core VoiceAuditory and
 * VoiceEvvetia entities and their Dto types of the same names; the using aliases keep the
 * identical names apart.
 */
using AutoMapper;
using Scanner.Core.Entities;
using Scanner.Engine.Dto;
using InfrastructureVoiceAuditory = Scanner.Core.Entities.VoiceAuditory;
using InfrastructureVoiceEvvetia = Scanner.Core.Entities.VoiceEvvetia;
using DtoVoiceAuditory = Scanner.Engine.Dto.VoiceAuditory;
using DtoVoiceEvvetia = Scanner.Engine.Dto.VoiceEvvetia;

namespace Scanner.Engine.Mappings
{
    using AutoMapper;

    /// <summary>
    /// Класс маппинга для сущностей VoiceAuditory и VoiceEvvetia в Dto и обратно
    /// </summary>
    public class VoiceAuditoryProfile : Profile
  {
    public VoiceAuditoryProfile()
    {
      // No member configuration is given, so members are matched by name using AutoMapper's
      // default rules.
      this.CreateMap<InfrastructureVoiceAuditory, DtoVoiceAuditory>();
      this.CreateMap<InfrastructureVoiceEvvetia, DtoVoiceEvvetia>();

      // These separate reverse maps let Dto objects be converted back into entities.
      this.CreateMap<DtoVoiceAuditory, InfrastructureVoiceAuditory>();
      this.CreateMap<DtoVoiceEvvetia, InfrastructureVoiceEvvetia>();
    }
  }
}
