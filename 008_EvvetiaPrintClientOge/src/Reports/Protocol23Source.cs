/*
 * Returns this project's Protocol23 string resource as the report template; registered as
 * IProtocol23Source.
 */
using Evvetia.Print.Client.Core.Interfaces.Reports;
using Evvetia.Print.Client.Oge.Properties;

namespace Evvetia.Print.Client.Oge.Reports
{
    internal class Protocol23Source : IProtocol23Source
    {
        public string GetTemplate()
        {
            return Resources.Protocol23;
        }
    }
}
