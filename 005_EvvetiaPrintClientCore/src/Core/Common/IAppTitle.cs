/*
 * Builds a title, optionally varied by organizatorStep (default null), and a station name.
 */
namespace Evvetia.Print.Client.Core.Core.Common
{
    public interface IAppTitle
    {
         string GetTitle(bool? organizatorStep = null);

         string GetStationName();
    }
}
