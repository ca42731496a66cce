/*
 * AutoMapper converter from the Core station entity to the DTO station that turns zero codes into
 * null.
 */
using AutoMapper;
using Scanner.Core.Entities;

namespace Scanner.Engine.Mappings
{
    public class StationTypeConverter : ITypeConverter<Station, Dto.Station>
    {
        public Dto.Station Convert(Station source, Dto.Station destination, ResolutionContext context)
        {
            // Any destination passed in is ignored and a new DTO is built. Region 0 becomes null
            // and Region 77 stays 77, and the same holds for Msu, Ppe and ComputerNumber.
            // CanChangeRegion is the inverse of IsLocked.
            destination = new Dto.Station
            {
                Id = source.Id,
                Region = source.Region == 0 ? null : (int?)source.Region,
                Msu = source.Msu == 0 ? null : (int?)source.Msu,
                Ppe = source.Ppe == 0 ? null : (int?)source.Ppe,
                ComputerNumber = source.ComputerNumber == 0 ? null : (int?)source.ComputerNumber,
                IsReserve = source.IsReserve,
                CanChangeRegion = !source.IsLocked,
            };
            return destination;
        }
    }
}
