using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Infrastructure.Entities;
using Evvetia.Common.WMI.Entities;
using WmiHost;

namespace Evvetia.Common.WMI
{
    public interface IWmiService
    {
        /// <summary>Cancels every spooler job of the document.</summary>
        void CancelDocumentPrinting(string docName);

        bool ExistPrintJob(string docName);

        /// <summary>Root paths of the optical drives that hold a disc.</summary>
        List<string> FindRealCdDrivesLetters();

        /// <summary>Installed physical memory, MB.</summary>
        long PhysicalMemory();

        /// <summary>Names of the sound devices that can play the listening audio.</summary>
        List<string> FindSoundDevices();

        /// <summary>
        /// The printers attached to this computer (network printers excluded). With usb, and a
        /// service made withUsb, the USB printers come first.
        /// </summary>
        IEnumerable<string> FindLocalPrinters(bool usb = false);

        Task<ComputerInfo> GetComputerInfo();

        /// <summary>Collects the computer's information in the background and hands it to onInfo.</summary>
        void Start(Action<ComputerInfo> onInfo);
    }

    /// <summary>
    /// Answers the station's hardware questions (memory, drives, printers, print jobs, computer
    /// information) from the machine's management host.
    /// </summary>
    public class WmiService : IWmiService
    {
        private static readonly string[] NetworkSchemes = { "ipp:", "ipps:", "http:", "https:", "lpd:", "socket:", "smb:", "dnssd:", "beh:" };

        private readonly ILogger _logger;
        private readonly bool _withUsb;

        public WmiService(ILogger logger, bool withUsb = false)
        {
            _logger = logger;
            _withUsb = withUsb;
        }

        public void CancelDocumentPrinting(string docName)
        {
            foreach (var job in Host.PrintJobs().Where(x => x.Document == docName))
            {
                var cancelled = Host.CancelPrintJob(job);
                _logger.Info($"Отмена задания печати {job.Id} ({docName}) на принтере {job.Printer}: {(cancelled ? "выполнена" : "не выполнена")}");
            }
        }

        public bool ExistPrintJob(string docName)
        {
            return Jobs().Any(x => x.Document == docName);
        }

        public List<string> FindRealCdDrivesLetters()
        {
            return Host.Drives().Where(x => x.IsOptical).Select(x => x.Path).ToList();
        }

        public List<string> FindSoundDevices()
        {
            return Host.SoundDevices();
        }

        public long PhysicalMemory()
        {
            return Host.PhysicalMemory() / (1024 * 1024);
        }

        public IEnumerable<string> FindLocalPrinters(bool usb = false)
        {
            var local = Host.Printers()
                .Where(x => !NetworkSchemes.Any(s => x.DeviceUri.StartsWith(s, StringComparison.OrdinalIgnoreCase)))
                .Select(x => x.Name)
                .ToList();
            if (usb && _withUsb)
            {
                var usbPrinters = new UsbPrinterResolver().GetUsbPrinters().Where(local.Contains).ToList();
                return usbPrinters.Concat(local.Except(usbPrinters)).ToList();
            }

            return local;
        }

        public Task<ComputerInfo> GetComputerInfo()
        {
            return Task.Run(() =>
            {
                var identity = Host.ComputerIdentity();
                var hash = WmiUtility.GetNewUniqueHash(out var value);
                return new ComputerInfo
                {
                    ComputerName = identity["Name"],
                    UserName = identity["UserName"],
                    OperatingSystem = identity["OperatingSystem"],
                    ProcessorCount = Environment.ProcessorCount,
                    ComputerUniqueValue = value,
                    ComputerUniqueHash = hash
                };
            });
        }

        public void Start(Action<ComputerInfo> onInfo)
        {
            GetComputerInfo().ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    _logger.Error(t.Exception.GetBaseException(), true);
                }
                else
                {
                    onInfo(t.Result);
                }
            });
        }

        private IEnumerable<WmiPrintJob> Jobs()
        {
            return Host.PrintJobs().Select(x => new WmiPrintJob { JobId = x.Id, Document = x.Document, Printer = x.Printer, Status = x.State });
        }
    }
}
