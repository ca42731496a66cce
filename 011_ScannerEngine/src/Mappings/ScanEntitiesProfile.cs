/*
 * Registers the maps between scan-related storage entities and their engine DTOs. Most pairs are
 * mapped both ways by matching member names, and a few go only from entity to DTO. The Scan pair
 * also converts the next-sheet barcode rectangle between an XML string in the entity and a
 * Rectangle in the DTO.
 */
using System.Drawing;
using AutoMapper;
using Scanner.Core.Entities;
using Scanner.Engine.Dto;

namespace Scanner.Engine.Mappings
{
    class ScanEntitiesProfile : Profile
    {
        public ScanEntitiesProfile()
        {

            // Null or whitespace XML gives an empty Rectangle, and any other value is
            // deserialized. The reverse map stores an empty rectangle as null, so an empty
            // rectangle survives a round trip.
            CreateMap<Scanner.Core.Entities.Scan, Scanner.Engine.Dto.Scan>()
            .ForMember(d => d.NextSheetBarcodeRectangle, o => o.MapFrom(s => string.IsNullOrWhiteSpace(s.NextSheetBarcodeRectangleXml) ? new Rectangle() : ((Rectangle)Evvetia.Serializer.XmlSerializer.Deserialize(s.NextSheetBarcodeRectangleXml, typeof(Rectangle)))))
            .ForMember(d => d.Md5Hash, o => o.MapFrom(s => s.Image.Md5Hash))
            ;

            CreateMap<Scanner.Core.Entities.Image, Scanner.Engine.Dto.Image>();

            CreateMap<Scanner.Engine.Dto.Scan, Scanner.Core.Entities.Scan>()
                .ForMember(d => d.NextSheetBarcodeRectangleXml, o => o.MapFrom(s => s.NextSheetBarcodeRectangle == null || s.NextSheetBarcodeRectangle.IsEmpty ? null : Evvetia.Serializer.XmlSerializer.Serialize(s.NextSheetBarcodeRectangle)))
            ;

            CreateMap<Scanner.Engine.Dto.Image, Scanner.Core.Entities.Image>();

            CreateMap<Scanner.Core.Entities.ExamCheckList, Scanner.Engine.Dto.ExamCheckList>();

            CreateMap<Scanner.Engine.Dto.ExamCheckList, Scanner.Core.Entities.ExamCheckList>();

            CreateMap<Scanner.Core.Entities.Auditory, Scanner.Engine.Dto.Auditory>();

            CreateMap<Scanner.Core.Entities.AuditoryStatistic, Scanner.Engine.Dto.AuditoryStatistic>();

            CreateMap<Scanner.Engine.Dto.Auditory, Scanner.Core.Entities.Auditory>();

            CreateMap<Scanner.Engine.Dto.AuditoryStatistic, Scanner.Core.Entities.AuditoryStatistic>();

            CreateMap<Scanner.Core.Entities.Token, Scanner.Engine.Dto.Token>();

            CreateMap<Scanner.Engine.Dto.Token, Scanner.Core.Entities.Token>();

            // AuditoryFromJournal, SymmetricKey and AuditoryFromKey are mapped only toward the
            // DTO, and this profile has no map back.
            CreateMap<Scanner.Core.Entities.AuditoryFromJournal, Scanner.Engine.Dto.AuditoryFromJournal>();

            CreateMap<Scanner.Core.Entities.SymmetricKey, Scanner.Engine.Dto.SymmetricKey>();
            CreateMap<Scanner.Core.Entities.AuditoryFromKey, Scanner.Engine.Dto.AuditoryFromKey>();

            CreateMap<Scanner.Core.Entities.ScanSession, Scanner.Engine.Dto.ScanSession>();
            CreateMap<Scanner.Core.Entities.ScanInfo, Scanner.Engine.Dto.ScanInfo>();

            CreateMap<Scanner.Engine.Dto.ScanSession, Scanner.Core.Entities.ScanSession>();
            CreateMap<Scanner.Engine.Dto.ScanInfo, Scanner.Core.Entities.ScanInfo>();
            // Scan also maps, one way and by name matching only, onto ScanMetadata.
            CreateMap<Scanner.Core.Entities.Scan, Scanner.Engine.Dto.ScanMetadata>();
        }
    }
}
