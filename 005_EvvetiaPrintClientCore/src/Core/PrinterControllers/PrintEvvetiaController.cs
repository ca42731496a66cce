/*
 * Prints one PDF variant at a time to a named printer through a landscape Foxit PrintJob, and
 * keeps a per-document print record in the Events store. InitJob must run first to create and
 * configure _job. PrintDocument(byte[], ...) then names the job with the caller's GUID, queues the
 * PDF and asks OnPageDone subscribers whether to go on. It then hands off to the base class to
 * send the job. GetPrintDocumentInfo merges the current variant's details, certificate data and
 * status into the stored record and saves it back; the other helpers build records for decryption
 * errors without saving them.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Foxit.PDF;
using Foxit.PDF.Printing;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Compress;
using Evvetia.Crypto.Base;
using Evvetia.Crypto.Interfaces;
using Evvetia.Extension;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Core.Readers;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.PdfHelper;

namespace Evvetia.Print.Client.Core.Core.PrinterControllers
{
    public class PrintEvvetiaController : BasePrinterController
    {
        /// <summary>
        /// PrintDocument sets this, and GetPrintDocumentInfo uses it as the record key; it is null
        /// until the first PrintDocument call.
        /// </summary>
        protected string _evvetiaName;
        private string _printerName;
        /// <summary>
        /// Page count of the last PDF queued, copied into every record GetPrintDocumentInfo builds.
        /// </summary>
        protected int _pagesCount;

        public event Action<string, int> OnBeforeDocumentPrint;
        /// <summary>
        /// A Func event whose return value decides whether the page is sent; with several
        /// subscribers only the last one's result counts, as with any multicast delegate.
        /// </summary>
        public event Func<PrintDocumentInfo, bool> OnPageDone;

        /// <summary>
        /// Only records the printer name; no PrintJob exists until InitJob is called.
        /// </summary>
        public PrintEvvetiaController(string printerName) : base(true)
        {
            _printerName = printerName;
            SetPrinter(_printerName);
        }

        /// <summary>
        /// Can be called again to switch printers; each successful call creates a new PrintJob and
        /// subscribes its handlers.
        /// </summary>
        public void InitJob(string printerName)
        {
            _printerName = printerName;
            SetPrinter(_printerName);

            try
            {
                _job = new PrintJob(_printerName);
            }
            catch (Exception e)
            {
                // A failure leaves _job null instead of throwing, and the message names
                // printerName.
                Logger.Error($"Принтер {printerName} недоступен", false);
            }
            if (_job != null)
            {
                // Forces monochrome on color printers and short-edge duplex where duplex is
                // supported; other printers keep their defaults.
                if (_job.Printer.Color)
                {
                    _job.PrintOptions.Color = false;
                }
                if (_job.Printer.Duplex)
                {
                    _job.PrintOptions.DuplexMode = DuplexMode.ShortEdge;

                }
                // Fixed job settings: 300 dpi, one copy, A4, landscape and no annotations.
                _job.PrintOptions.SetResolutionByDpi(300);
                _job.PrintOptions.Copies = 1;
                _job.PrintOptions.PaperSize = _job.Printer.PaperSizes.A4;
                _job.PrintOptions.Orientation.Type = OrientationType.Landscape;
                _job.PrintOptions.PrintAnnotations = false;
                _job.Succeeded += Succeeded;
                _job.Failed += _job_Failed;
            }


        }

        private void _job_Failed(object sender, PrintJobFailedEventArgs e)
        {
        }

        private void Succeeded(object sender, PrintJobEventArgs e)
        {
        }


        public void PrintDocument(byte[] page, string evvetiaName,
            string guid, int kimindex, string computerUniqueValue,
            string computerUniqueHash, Package package, string blankRegistrationNumber)
        {
            try
            {
                _evvetiaName = evvetiaName;
                if (_job != null)
                {
                    // The job and the GDI+ document share the caller's guid so
                    // BreakMonitorPrintQueue can find this job in the spooler by that name.
                    _job.DocumentName =
                        Document.DocumentName = guid;

                    _pagesCount = PdfHelper.PdfHelper.PdfPageCount(page);

                    Logger.Info(
                        $"Сформирован КИМ с номером {evvetiaName} и экземпляром {kimindex} DocumentName {Document.DocumentName} на принтер {_printerName}");

                    InputPdf variantPdf = new InputPdf(page);
                    _job.Pages.Add(variantPdf);
                }

                // The record is built and saved as NotConfirmed before printing. If a subscriber
                // returns false, the PDF stays queued in _job but Print is not called.
                bool proceed = OnPageDone(GetPrintDocumentInfo(ImageType.NotBing, PrintDocumentStatus.NotConfirmed,
                    "Не подтвержден", computerUniqueValue,
                    computerUniqueHash, package, blankRegistrationNumber));
                if (!proceed)
                    return;

                Thread.Sleep(50);
                // The base PrintDocument catches its own send errors, so the catch blocks below
                // handle failures in building the job or the record, or an abort of the printing
                // thread.
                PrintDocument(string.Format("КИМ №{0}", evvetiaName));
            }
            catch (ThreadAbortException e)
            {
                Logger.Error(e);
                BreakMonitorPrintQueue();
                Logger.Info($"Документ {Document.DocumentName} отменен ThreadAbortException");
            }
            catch (PrintFailedException e)
            {
                Logger.Error(e);
                BreakMonitorPrintQueue();
                Logger.Info($"Документ {Document.DocumentName} отменен BreakMonitorPrintQueue");
            }
            catch (Exception e)
            {
                // Only this general case raises an error event; an abort or a PrintFailedException
                // only cancels the job and logs.
                Logger.Error(e);
                BreakMonitorPrintQueue();
                Logger.Info($"Документ {Document.DocumentName} отменен Exception");
                RaiseOnErrorPrint(GetPrintDocumentInfo(ImageType.Failed));
            }
        }

        /// <summary>
        /// Logs and swallows errors from the WMI cancellation, so the catch blocks in PrintDocument
        /// can call it without throwing a second exception.
        /// </summary>
        public override void BreakMonitorPrintQueue()
        {
            try
            {
                base.BreakMonitorPrintQueue();
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }
        }

        public override PrintDocumentInfo GetPrintDocumentInfo(ImageType imageType,
            PrintDocumentStatus? isSuccess = null, string statusMessage = null,
            string computerUniqueValue = null,
            string computerUniqueHash = null, Package package = null, string blankRegistrationNumber = null)
        {
            // Starts from the stored record for this variant, so fields not supplied here keep
            // their earlier values; status and date change only when isSuccess has a value.
            var data = Core.Loggers.Events.GetPrintDocumentInfo(ActionEnum.Print, _evvetiaName);

            if (statusMessage != null)
                data.StatusMessage = statusMessage;

            data.DocumentName = _evvetiaName;

            if (computerUniqueValue != null)
            {
                data.ComputerUniqueValue = computerUniqueValue;
            }
            if (computerUniqueHash != null)
            {
                data.ComputerUniqueHash = computerUniqueHash;
            }

            if (package != null)
            {
                data.Package = package;
            }

            if (blankRegistrationNumber != null)
            {
                data.BlankRegistrationNumber = blankRegistrationNumber;
            }

            // A failed certificate or container lookup is logged and leaves the rest of the record
            // unchanged, so a record is still returned.
            try
            {
                var cert = AutofacBuilder.Get<ICryptoService>().GetCertificate();
                data.ContainerName = AutofacBuilder.Get<ICryptoService>().GetContainer.Container;
                if (cert != null)
                {
                    data.ContainerSerialNumber = cert.SerialNumber;
                    data.CertificateSubject = cert.CN();
                }
            }
            catch (Exception e)
            {
                Logger.Error(e);
            }

            if (isSuccess.HasValue)
            {
                data.PrintDocumentStatus = isSuccess.Value;
                data.PrintStatusDate = DateTime.Now;
            }
            data.PagesCount = _pagesCount;
            data.ImageType = imageType;

            // Saved back on every call, including calls made only to build an error record.
            Events.AddOrUpdatePrintDocumentInfo(data);

            return data;
        }

        public PrintDocumentInfo ErrorEvvetiaDecrypt(string evvetiaName)
        {
            return UpdatePrintDocumentInfo(evvetiaName, PrintDocumentStatus.NameNotFound, $"Ошибка расшифровки. Код 301.",
                ImageType.Error);
        }

        /// <summary>
        /// Sets the message, status, date, image type and zero pages on the stored record; unlike
        /// GetPrintDocumentInfo, this method does not save the change.
        /// </summary>
        public PrintDocumentInfo UpdatePrintDocumentInfo(string evvetiaName, PrintDocumentStatus status,
            string message,
            ImageType imageType)
        {
            var data = Core.Loggers.Events.GetPrintDocumentInfo(ActionEnum.Print, evvetiaName);
            data.StatusMessage = message;
            data.DocumentName = evvetiaName;
            data.PrintDocumentStatus = status;
            data.PagesCount = 0;
            data.ImageType = imageType;
            data.PrintStatusDate = DateTime.Now;

            return data;
        }

        public PrintDocumentInfo GetDocumentInfo(string evvetiaName)
        {
            return Core.Loggers.Events.GetPrintDocumentInfo(ActionEnum.Print, evvetiaName);
        }

        /// <summary>
        /// Sets a decryption message and zero pages but leaves the stored status and image type as
        /// they are, and does not save.
        /// </summary>
        public PrintDocumentInfo GetEvvetiaInfo(string evvetiaName)
        {
            var data = Core.Loggers.Events.GetPrintDocumentInfo(ActionEnum.Print, evvetiaName);
            data.StatusMessage = "Ошибка расшифровки КИМ";
            data.DocumentName = evvetiaName;
            data.PagesCount = 0;
            return data;
        }
    }
}
