using Scanner.Engine.Enums;

namespace Scanner.Engine.Services
{
    /// <summary>
    /// Mode the scanning station runs in. The scan records service itself (IScanService) is handed in
    /// by the scanning station program, which also sets the mode.
    /// </summary>
    public class ScanService
    {
        public static StationMode StationMode { get; set; }
    }
}
