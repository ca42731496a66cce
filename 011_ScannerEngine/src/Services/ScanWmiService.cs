/*
 * Exposes the common WMI service under its own type, adding no behaviour.
 */
using Evvetia.Common.Infrastructure;
using Evvetia.Common.WMI;

namespace Scanner.Engine.Services
{
    public class ScanWmiService : WmiService
    {
        public ScanWmiService(ILogger logger) : base(logger)
        { }
    }
}
