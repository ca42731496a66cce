namespace Evvetia.Print.Client.Core.Services
{
    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Linq;
    using Evvetia.Common.AutofacImpl;
    using Evvetia.Common.Extensions;
    using Evvetia.Common.Infrastructure;
    using Evvetia.Common.MVP.UI.Dialogs;
    using Evvetia.Print.Client.Core.Core;
    using Evvetia.Print.Client.Core.Core.Common;
    using Evvetia.Print.Client.Core.Services.EvvetiaManager;
    using Evvetia.Print.Client.Core.Wizard.Configuration;
    using Evvetia.Print.Client.Core.Wizard.Dialogs;
    using Evvetia.Print.Datasource.Loggers;
    using Evvetia.Print.Datasource.Repository;
    using Evvetia.Common.WMI;
    using Ookii.Dialogs.WinForms;
    using Evvetia.Common.WMI.Entities;
    using System.Management;
    using Evvetia.Common.WMI.Algorithm;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Crypto.Infrastructure.Extensions;
using Evvetia.Serializer.Serializer;

    /// <summary>
    /// Thrown by MemoryServiceEvvetia when no disc drive is configured or found; the caller catches and
    /// logs it.
    /// </summary>
    internal class CdRomNotFoundException : Exception
    {
        public CdRomNotFoundException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Has no message. MemoryServiceEvvetia catches it and shows the not-enough-memory dialog.
    /// </summary>
    internal class AvailableFreeSpaceException : Exception
    {
        public AvailableFreeSpaceException()
        {
        }
    }
      

    /// <summary>
    /// Lists the drives the materials are read from: the optical drives holding a disc, or the
    /// removable (USB) drives when the exam's source is a flash drive.
    /// </summary>
    public class CdRomService : ICdRomService
    {
        private readonly IWmiService _wmiService;

        public CdRomService(IWmiService wmiService)
        {
            _wmiService = wmiService;
        }

        public List<string> GetCdRomes()
        {
            return Core.Loggers.Events.IsUsb() ? GetUsbFlash() : _wmiService.FindRealCdDrivesLetters();
        }

        /// <summary>Root paths of the removable media the WMI host reports (the optical drives left out).</summary>
        public static List<string> GetUsbFlash()
        {
            return WmiHost.Host.Drives().Where(x => !x.IsOptical).Select(x => x.Path).ToList();
        }
    }
}
