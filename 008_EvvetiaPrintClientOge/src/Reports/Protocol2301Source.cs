/*
 * Returns this project's Protocol2301 string resource as the report template; registered as
 * IProtocol2301Source.
 */
using Evvetia.Print.Client.Core.Interfaces.Reports;
using Evvetia.Print.Client.Oge.Properties;

namespace Evvetia.Print.Client.Oge.Reports
{
    internal class Protocol2301Source : IProtocol2301Source
    {
        public string GetTemplate()
        {
            return Resources.Protocol2301;
        }
    }
}
