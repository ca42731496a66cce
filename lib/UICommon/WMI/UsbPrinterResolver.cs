using System;
using System.Collections.Generic;
using System.Linq;
using WmiHost;

namespace Evvetia.Common.WMI
{
    public interface IUsbPrinterResolver
    {
        /// <summary>Names of the printers attached by USB.</summary>
        IEnumerable<string> GetUsbPrinters();
    }

    /// <summary>
    /// Finds the printers whose port is a USB one.
    /// </summary>
    public class UsbPrinterResolver : IUsbPrinterResolver
    {
        public IEnumerable<string> GetUsbPrinters()
        {
            return Host.Printers()
                .Where(x => x.DeviceUri.StartsWith("usb:", StringComparison.OrdinalIgnoreCase) || x.DeviceUri.Contains("/usb/"))
                .Select(x => x.Name)
                .ToList();
        }
    }
}
