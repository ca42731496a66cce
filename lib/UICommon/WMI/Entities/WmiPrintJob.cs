namespace Evvetia.Common.WMI.Entities
{
    /// <summary>
    /// A spooler job (Win32_PrintJob): its document name, printer and status.
    /// </summary>
    public class WmiPrintJob
    {
        public int JobId { get; set; }

        public string Document { get; set; }

        public string Printer { get; set; }

        public int Status { get; set; }
    }
}
