/*
 * Registers AutoMapper maps that build a CertPackage entity from a certificate package, then turn
 * that entity and its certificates into DTOs.
 */
using AutoMapper;
using Evvetia.Common.Helper;
using Scanner.Core.Entities;

namespace Scanner.Engine.Mappings
{
    public class CertPackageProfile : Profile
    {
        public CertPackageProfile()
        {
            CreateMap<CertificatePackage, CertPackage>()
                .ForMember(d => d.PackageDateTime, opt => opt.MapFrom(s => s.PackageDateTime))
                .ForMember(d => d.Md5, opt => opt.MapFrom(s => s.Md5))
                .ForMember(d => d.Certificates, opt => opt.MapFrom(s => s))
                .IgnoreAllPropertiesWithAnInaccessibleSetter();

            CreateMap<byte[], Certificate>()
                .ForMember(d => d.Data, opt => opt.MapFrom(s=>s));

            CreateMap<CertPackage, Dto.CertPackage>()
                .ForMember(d => d.Date, opt => opt.MapFrom(s => s.PackageDateTime))
                .ForMember(d => d.Md5, opt => opt.MapFrom(s => s.Md5))
                ;

            // A new X509Certificate2 is built from Data on every mapping, so bytes that do not
            // parse as a certificate make the mapping throw.
            CreateMap<Certificate, Dto.Cert>()
                .ForMember(d => d.Certificate2, opt => opt.MapFrom(s => new System.Security.Cryptography.X509Certificates.X509Certificate2(s.Data)))
                ;
        }
    }
}
