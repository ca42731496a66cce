/*
 * Shared base for the printer controllers. It builds A4 GDI+ printer settings and a PrintDocument
 * named with a fresh GUID, while derived classes create the Foxit PrintJob in _job and fill it
 * with pages. A derived class calls PrintDocument(name) once its pages are queued. That sends _job
 * and raises OnPrintComplete with a NotConfirmed status and then OnAfterDocumentPrint. If sending
 * throws, it instead cancels the spooled document through WMI by Document.DocumentName and raises
 * OnPrintError. Derived classes supply GetPrintDocumentInfo, which shapes the record passed to
 * both events.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;

using Foxit.PDF.Printing;

using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Common.WMI;

using Evvetia.Crypto.Interfaces;

using Evvetia.Extension;

using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Core.Readers;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.PdfHelper;

namespace Evvetia.Print.Client.Core.Core.PrinterControllers
{
    public abstract class BasePrinterController
    {
        #region Fields

        private bool _breakQueue;
        /// <summary>
        /// Stays null until a derived class creates it, and must hold a job with its pages added
        /// before PrintDocument(name) runs.
        /// </summary>
        protected PrintJob _job;

        protected IPdfReader Reader;

        /// <summary>
        /// Starts with an empty delegate so PrintComplete can invoke it with no subscribers;
        /// OnAfterDocumentPrint has no such default and is invoked through ?. instead.
        /// </summary>
        public event Action<PrintDocumentInfo, bool> OnPrintComplete
            = delegate(PrintDocumentInfo arg, bool b){};

        public event Action OnAfterDocumentPrint;

        public event Action<PrintDocumentInfo> OnPrintError
            = delegate(PrintDocumentInfo arg){};

        /// <summary>
        /// A caller can replace this callback to ask a yes/no question from a title and a message;
        /// the default answers true without asking.
        /// </summary>
        public Func<string, string, bool> ActionMessage = (b, c) => true;
        #endregion

        #region Props

        /// <summary>
        /// This property and Logger resolve from the container on every access and are not cached.
        /// </summary>
        private IWmiService WmiService => AutofacBuilder.Get<IWmiService>();

        protected Evvetia.Common.Infrastructure.ILogger Logger => AutofacBuilder.Get<Evvetia.Common.Infrastructure.ILogger>();

        /// <summary>
        /// The runtime runs a static constructor once, before the first instance of any derived
        /// controller is built, so the Foxit license is registered before a derived constructor
        /// creates a PrintJob.
        /// </summary>
        static BasePrinterController()
        {
            PrintJob.AddLicense("YOUR_FOXIT_LICENSE_KEY");
        }

        protected PrintDocument Document { get; set; }

        public PrinterSettings PrinterSettings { get; set; }

        #endregion

        #region Methods


        /// <summary>
        /// landscape only sets the GDI+ default page settings; each derived class sets the Foxit
        /// job orientation separately.
        /// </summary>
        protected BasePrinterController(bool landscape)
        {
            PrinterSettings = new PrinterSettings
            {
                Copies = 1,
                PrintToFile = false,
                PrintRange = PrintRange.AllPages,
                Duplex = Duplex.Simplex
            };

            PrinterSettings.DefaultPageSettings.Landscape = landscape;
            PrinterSettings.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
            // Stated in System.Drawing units: RawKind 9 is PaperKind.A4, and the size is in
            // hundredths of an inch, so 827 x 1169 is 8.27 x 11.69 in.
            var paperSize = new PaperSize { RawKind = 9, Width = 827, Height = 1169 };
            PrinterSettings.DefaultPageSettings.PaperSize = paperSize;

            // BreakMonitorPrintQueue passes this name to WMI to find the spooled job, so derived
            // classes that rename the job also set Document.DocumentName to the same value.
            Document = new PrintDocument
            {
                PrinterSettings = PrinterSettings,
                PrintController = new StandardPrintController(),
                DocumentName = Guid.NewGuid().ToString()
            };
        }

        public void SetPrinter(string printerName)
        {
            PrinterSettings.PrinterName = printerName;
        }

        protected void PrintComplete(PrintDocumentStatus? isSuccess, string statusMessage, ImageType imageType, bool breakByUser)
        {
            OnPrintComplete(
                GetPrintDocumentInfo(imageType, isSuccess, statusMessage), breakByUser);
        }

        /// <summary>
        /// A failed send is logged, cancelled and reported as an error, and false is returned
        /// without raising completion.
        /// </summary>
        protected bool PrintDocument(string name)
        {
            try
            {
                _job.Print();
            }
            catch (Exception e)
            {
                Logger.Error(e);
                BreakMonitorPrintQueue();
                Logger.Error($"Документ {Document.DocumentName} отменен, ошибка при отправке");
                RaiseOnErrorPrint(GetPrintDocumentInfo(ImageType.Failed));
                return false;
            }
            // Reaching this point only means the job was handed to the spooler, so the record is
            // marked NotConfirmed and breakByUser is always false.
            PrintComplete(PrintDocumentStatus.NotConfirmed, "Не подтвержден", ImageType.NotBing, false);
            Logger.LoggerState(this, $"Состояние печати - ?, documentName - {name}", true,
                "Документ напечатан");

            OnAfterDocumentPrint?.Invoke();
            return true;
        }

        public void RaiseOnErrorPrint(PrintDocumentInfo info)
        {
            OnPrintError(info);
        }

        /// <summary>
        /// Virtual so a derived class can wrap it. The WMI call looks up the spooled job by
        /// Document.DocumentName, so it only reaches a job whose name matches.
        /// </summary>
        public virtual void BreakMonitorPrintQueue()
        {
            _breakQueue = true;
            Logger.Info($"Документ {Document.DocumentName} отменен BreakMonitorPrintQueue");
            WmiService.CancelDocumentPrinting(Document.DocumentName);
        }

        public abstract PrintDocumentInfo GetPrintDocumentInfo(ImageType imageType,
            PrintDocumentStatus? isSuccess = null, string statusMessage = null,
            string computerUniqueValue = null, string computerUniqueHash = null, Package package = null,
            string blankRegistrationNumber = null);


        #endregion
    }
}
