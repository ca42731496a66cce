namespace Evvetia.Print.Client.Core.Services
{
    using System;
    using System.Windows.Forms;
    using Evvetia.Common.AutofacImpl;
    using Evvetia.Common.Enums;
    using Evvetia.Common.Extensions;
    using Evvetia.Common.Infrastructure;
    using Evvetia.Common.MVP.UI.Dialogs;
    using Evvetia.Print.Client.Core.Core;
    using Evvetia.Print.Client.Core.Core.Common;
    using Evvetia.Print.Client.Core.Core.Common.Hardwares.MVP;
    using Evvetia.Print.Client.Core.Core.Common.Loggers;
    using Evvetia.Print.Client.Core.Core.Common.Utils;
    using Evvetia.Print.Client.Core.Services.EvvetiaManager;
    using Evvetia.Print.Client.Core.Wizard.Configuration;
    using Evvetia.Print.Client.Core.Wizard.Data;
    using Evvetia.Print.Client.Core.Wizard.Dialogs;
    using Evvetia.Print.Client.Core.Wizard.MessageManager.Messanges;
    using Evvetia.Print.Datasource.Loggers;
    using Evvetia.Print.Datasource.Repository;
    using Evvetia.Common.WMI;
    using Ookii.Dialogs.WinForms;
    using Evvetia.Common.WMI.Entities;
    using Evvetia.Print.Client.Core.Core.Common.Crypto;
    using System.Management;
    using Evvetia.Common.WMI.Algorithm;
    using Evvetia.Print.Datasource.Entities;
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
      
}
