/*
 * Returns this project's Protocol0101 string resource as the report template; registered as
 * IProtocol0101Source.
 */
using Evvetia.Print.Client.Core.Interfaces.Reports;
using Evvetia.Print.Client.Oge.Properties;

namespace Evvetia.Print.Client.Oge.Reports
{
    internal class Protocol0101Source : IProtocol0101Source
    {
        public string GetTemplate()
        {
            return Resources.Protocol0101;
        }
    }
}
