/*
 * Prints one or more PDFs as a single Foxit job on the configured printer, and uses that to print
 * the end-of-exam protocol. PrintPdfController creates and configures its job in the constructor.
 * Its PrintDocument(list, name, out) queues every PDF, raises OnPageDone once and sends the job
 * through the base class. EvvetiaProtocolPrintController owns a portrait PrintPdfController. Its
 * constructor fills and saves protocol data from the exam and print journal, then renders the
 * protocol PDF with a QR code; Print adds an optional scanning report and a printing-range page
 * and sends them all in one job, forwarding completion and errors through its own events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using CommonServiceLocator;
using Foxit.PDF.Printing;
using iTextSharp.text.pdf;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Extensions;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Compress;
using Evvetia.Creator;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.PdfHelper;
using Scanner.Engine.Interfaces;
using Station = Scanner.Engine.Dto.Station;

namespace Evvetia.Print.Client.Core.Core.PrinterControllers
{
    public class PrintPdfController : BasePrinterController
    {

        protected Stopwatch _sw;

        /// <summary>
        /// _documentName, _pagesCount and _pdf describe the last PDF queued and feed
        /// GetPrintDocumentInfo.
        /// </summary>
        private string _documentName;
        protected int _pagesCount;

        private byte[] _pdf;

        public event Action<string, int> OnBeforeDocumentPrint;
        public event Action OnPageDone = delegate() { };

        /// <summary>
        /// orientationType affects only the Foxit job; base(true) keeps the GDI+ settings
        /// landscape.
        /// </summary>
        public PrintPdfController(OrientationType orientationType = OrientationType.Landscape)
            : base(true)
        {
            try
            {
                Logger.Debug("PrintPdfController");
                Logger.Debug($"Печать на принтер {AutofacBuilder.Get<IConfigurator>().Printer.GetPrinter(true)}");
                // The configured printer is read once through the container for the log and again
                // through ServiceLocator for the job.
                var printer = ServiceLocator.Current.GetInstance<IConfigurator>().Printer.GetPrinter(true);

                _job = new PrintJob(printer);
                if (_job.Printer.Color)
                {
                    _job.PrintOptions.Color = false;
                }
                if (_job.Printer.Duplex)
                {
                    _job.PrintOptions.DuplexMode = DuplexMode.ShortEdge;

                }
                // 600 dpi, where the other controllers use 300.
                _job.PrintOptions.SetResolutionByDpi(600);

                _job.Succeeded += _job_Succeeded;
                _job.Failed += _job_Failed;

                Logger.Debug($"Количество копий {_job.PrintOptions.Copies}");
                Logger.Debug("Установка количество копий в 1");
                _job.PrintOptions.Copies = 1;
            }
            catch (Exception e)
            {
                // A failure to create or configure the job is logged and rethrown, so construction
                // fails and no controller is returned.
                Logger.Error(e);
                // throw e resets the stack trace.
                throw e;

            }
            finally
            {
                // Uses ?. because _job is still null when the PrintJob constructor threw.
                Logger.Debug($"Количество копий {_job?.PrintOptions.Copies}");
            }

            // Reached only when the try block succeeded, so _job is set here.
            _job.PrintOptions.PaperSize = _job.Printer.PaperSizes.A4;

            _job.PrintOptions.Orientation.Type = orientationType;
            // ActualSize prints at the PDF's own size instead of fitting it to the page.
            _job.PrintOptions.Scaling = PageScaling.ActualSize;

            _job.PrintOptions.PrintAnnotations = false;
            // Makes PrinterSettings.PrinterName match the printer the job actually opened.
            SetPrinter(_job.Printer.Name);
        }

        private void _job_Succeeded(object sender, PrintJobEventArgs e)
        {
            Logger.Info("_job_Succeeded " + _documentName);
        }

        /// <summary>
        /// Returns true when every PDF was queued and a send was attempted, with isNotBreak telling
        /// whether the send succeeded; returns false, with isNotBreak false, when queuing or an
        /// event handler threw. Example: two PDFs of 3 and 1 pages raise OnBeforeDocumentPrint with
        /// 3 and then 1, leave _pagesCount at 1 and print as one job of four pages.
        /// </summary>
        public bool PrintDocument(List<byte[]> data, string documentName, out bool isNotBreak)
        {
            isNotBreak = false;
            Logger.Debug("Enter to PrintDocument");
            List<InputPdf> pdfs = new List<InputPdf>();

            try
            {
                foreach (var item in data)
                {
                    _pdf = item;
                    _documentName = documentName;
                    _pagesCount = PdfHelper.PdfHelper.PdfPageCount(item);
                    Logger.Debug($"_pagesCount count {_pagesCount}");
                    if (OnBeforeDocumentPrint != null)
                    {
                        OnBeforeDocumentPrint(_documentName, _pagesCount);
                    }

                    InputPdf pdf;
                    // Each PDF gets a new GUID name but only the last one is kept, so
                    // BreakMonitorPrintQueue cancels by that final name.
                    Document.DocumentName =
                        _job.DocumentName = Guid.NewGuid().ToString();
                    pdf = new InputPdf(item);
                    pdfs.Add(pdf);
                    _job.Pages.Add(pdf);
                }

                // Raised once for the whole list, after every PDF is queued.
                OnPageDone();
                isNotBreak = PrintDocument(documentName);
                return true;
            }
            catch (ThreadAbortException e)
            {
                // The runtime rethrows a ThreadAbortException when this catch block ends, so the
                // false return below is not reached in that case.
                Logger.Error(e);
                BreakMonitorPrintQueue();
            }
            catch (PrintFailedException e)
            {
                Logger.Error(e);
                BreakMonitorPrintQueue();
            }
            catch (Exception e)
            {
                // Only this general case raises OnPrintError; the two cases above only cancel the
                // job.
                Logger.Error(e);
                _sw?.Stop();
                BreakMonitorPrintQueue();
                RaiseOnErrorPrint(GetPrintDocumentInfo(ImageType.Failed));
            }
            finally
            {
                // Disposes the InputPdf wrappers after the send attempt, whether it succeeded or
                // not.
                pdfs.ForEach(x =>
                {
                    x.Dispose();
                });
            }
            return false;
        }

        private void _job_Failed(object sender, PrintJobFailedEventArgs e)
        {
            Logger.Error("_job_Failed " + _documentName);
            Logger.Error(e.Exception);
        }

        public override PrintDocumentInfo GetPrintDocumentInfo(ImageType imageType, PrintDocumentStatus? isSuccess = null,
            string statusMessage = null, string computerUniqueValue = null, string computerUniqueHash = null,
            Package package = null, string blankRegistrationNumber = null)
        {
            // Builds a fresh record instead of reading the Events store, and does not save it; the
            // attached bytes and page count are those of the last PDF queued.
            var data = new PrintDocumentInfo(PrinterSettings.PrinterName)
            {
                IsPdf = true,
                StatusMessage = statusMessage,
                DocumentName = _documentName,
                PagesCount = _pagesCount,
                ImageType = imageType
            };
            if (isSuccess.HasValue)
            {
                data.PrintDocumentStatus = isSuccess.Value;
                data.PrintStatusDate = DateTime.Now;
            }
            data.SetPdf(_pdf);
            return data;
        }
    }

    /// <summary>
    /// Prints the auditorium exam protocol. The constructor gathers the data and renders the PDF,
    /// so Print only assembles the pages and sends them.
    /// </summary>
    public class EvvetiaProtocolPrintController
    {
        private readonly IConfigurator _configurator;

        public event Action<PrintDocumentInfo, bool> OnPrintComplete
            = delegate (PrintDocumentInfo arg, bool b) { };
        public event Action<PrintDocumentInfo> OnPrintError
            = delegate (PrintDocumentInfo arg) { };

        /// <summary>
        /// This field initialiser runs before the constructor body; if no print job can be created
        /// it throws and this object is never built.
        /// </summary>
        private readonly PrintPdfController _printController = new PrintPdfController(OrientationType.Portrait);

        private byte[] _pdfToPrint;

        public EvvetiaProtocolPrintController(IConfigurator configurator, Services.IPrinterService printerService)
        {
            _configurator = configurator;
            _printController.OnPrintComplete += _printController_OnPrintComplete;
            _printController.OnPrintError += _printController_OnPrintError;

            // Shows ContinueRetryForm on the owner window's thread through DoInvoke and answers
            // true only when the user picks Retry.
            _printController.ActionMessage = (title, message) =>
            {
                var result = false;
                var control = _configurator.Application.Owner;
                control.DoInvoke((() =>
                {
                    using (var form = new ContinueRetryForm(title, message, System.Drawing.SystemIcons.Warning))
                        result = form.ShowDialog(_configurator.Application.Owner) == System.Windows.Forms.DialogResult.Retry;
                }));
                return result;
            };

            // The counts come from PrepareEvvetiaCountsForm; the exam's data, times and printed
            // copies are filled here from the exam and its print journal.
            var protocolData = Core.Loggers.Events.GetEvvetiaProtokolData() ?? new EvvetiaProtokolData();
            FillFromExam(protocolData, Core.Loggers.Events.GetExamInfo());
            Core.Loggers.Events.SaveEvvetiaProtokolData(protocolData);
            // An end reason other than None selects the Protocol2301Source template and the QR
            // code string 2301; otherwise Protocol23Source and 2300 are used.
            var source = protocolData.Reason != EndExamReason.None ? printerService.Protocol2301Source
                : printerService.Protocol23Source;

            var emptyPdf = PdfHelper.Reports.BaseBuilder.CreateProtocol(protocolData, source);

            _pdfToPrint = PdfHelper.PdfHelper.AddQRCodeTOPdf(PdfEvvetiaUtility.GetProtocolQrData(protocolData.Reason == EndExamReason.None ? "2300" : "2301"),
                emptyPdf, 28f, 720, 100, 100, 19f, 19f);
        }

        /// <summary>
        /// Codes are zero-padded as in protocol 01-01. The printed copies are those the counts
        /// treat as printed (confirmed or rejected after printing), in print order.
        /// </summary>
        private static void FillFromExam(EvvetiaProtokolData data, ExamInfo exam)
        {
            var auditorium = exam.AuditoriumInfo;
            // The format strings fix the widths: RegionCode 7 gives "07" and StationCode 45 gives
            // "0045".
            data.RegionCode = auditorium.RegionCode.ToString("00");
            data.StationCode = auditorium.StationCode.ToString("0000");
            data.MsuCode = auditorium.MsuCode.ToString("000");
            // An auditorium code of 0 prints as four spaces so the field keeps its width.
            data.AuditoriumCode = auditorium.AuditoriumCode == 0 ? "    " : auditorium.AuditoriumCode.ToString("0000");
            data.PositionNumber = auditorium.PositionNumber.ToString("000");
            data.IsReserve = auditorium.IsReserve ? "(Резерв)" : string.Empty;
            data.SubjectCode = exam.SubjectCode.ToString("00");
            data.SubjectName = exam.GetSubjectName();
            data.ExamDate = exam.ExamDateDate.ToString("dd.MM.yyyy");
            data.ParticipantCount = Events.ParticipantsCount.ToString();
            // DateTime.MinValue means no key upload time is known and gives an empty string.
            data.KeyUploadTime = Events.GetKeyUploadTime == DateTime.MinValue ? string.Empty : Events.GetKeyUploadTime.ToString("HH:mm");
            data.StartPrintTime = Events.StartPrintTime;
            data.EndPrintTime = Events.EndPrintTime;

            var printed = Events.GetPrintedEvvetiaDocument(new[] { PrintDocumentStatus.Success, PrintDocumentStatus.Resend, PrintDocumentStatus.FailPaper, PrintDocumentStatus.FailUnknown })
                .OrderBy(x => x.PrintDate).ToList();
            // Distinct keeps the first-seen order, so printers are listed in the order they first
            // printed.
            data.PrintersNames = string.Join(", ", printed.Select(x => x.PrinterName).Distinct());
            var additional = printed.Where(x => x.IsAdditionalPrint).ToList();
            // The list is sorted by PrintDate, so First and Last give the earliest and latest
            // additional prints.
            data.StartAdditionalPrintTime = additional.Any() ? additional.First().PrintDate.ToString("HH:mm") : string.Empty;
            data.EndAdditionalPrintTime = additional.Any() ? additional.Last().PrintDate.ToString("HH:mm") : string.Empty;
            // IsBad is empty for Success and otherwise carries the stored status message.
            data.AllKims = printed.Select(x => new PrintedEvvetiaItemReport
            {
                EvvetiaName = x.DocumentName,
                TimePrint = x.PrintDate.ToString("HH:mm"),
                IsBad = x.PrintDocumentStatus == PrintDocumentStatus.Success ? string.Empty : x.StatusMessage
            }).ToList();
        }

        private void _printController_OnPrintError(PrintDocumentInfo obj)
        {
            OnPrintError?.Invoke(obj);
        }

        private void _printController_OnPrintComplete(PrintDocumentInfo obj, bool breakByUser)
        {
            // The base PrintDocument raises completion with breakByUser false, so the protocol is
            // then recorded as printed successfully.
            Events.ProtocolPrinted("Протокол напечатан успешно", !breakByUser);
            OnPrintComplete?.Invoke(obj, breakByUser);
        }

        public void Print()
        {
            var dataToPrint = new List<byte[]>();
            dataToPrint.Add(_pdfToPrint);

            // A failed scan report, including a null one, is logged and skipped so the protocol
            // itself still prints.
            if (Events.IsScanAllowed())
            {
                try
                {
                    var protocolData = Core.Loggers.Events.GetExamInfo();
                    var examService = ServiceLocator.Current.GetInstance<IExamService>();
                    var reportService = ServiceLocator.Current.GetInstance<IReportService>();
                    var station = Core.Loggers.Events.GetStation();

                    var scanExam = AsyncHelper.RunSync(() => examService.GetExamAsync(protocolData.WaveCode, protocolData.SubjectCode,
                        protocolData.ExamDateDate));

                    var scanProtocolData = AsyncHelper.RunSync(() => reportService.BuildEndExamReport(station, scanExam));
                    if (scanProtocolData == null)
                        throw new ArgumentNullException(nameof(scanProtocolData));

                    dataToPrint.Add(scanProtocolData);
                }
                catch (Exception e)
                {
                    ServiceLocator.Current.GetInstance<Evvetia.Common.Infrastructure.ILogger>()
                        .Error("Ошибка при формировании протокола сканирования", e);
                }
            }


            var protocolData2 = Core.Loggers.Events.GetExamInfo();
            // The printing-range page is added only for main exams in regions without scanning in
            // the auditorium, for non-voice subjects, and when the exam ended with no special
            // reason.
            if (Evvetia.Common.Configurations.ConfigurationService.ConfigurationItem.ExamType == Scheduler.Core.Enums.ExamType.Main
                && !Events.IsScanInAuditory(protocolData2.AuditoriumInfo.RegionCode)
                && !Events.IsVoiceExam(protocolData2.SubjectCode)
                && protocolData2.EvvetiaProtokolData.Reason == EndExamReason.None)
            {
                var printRangePage = Wizard.MVP.CheckRequirementsPresenter
                    .GetPrintRangePage(AutofacBuilder.Get<IConfigurator>().Printer.GetPrinter(true));
                dataToPrint.Add(printRangePage);
            }

            // All pages go out as one job, and both the return value and isNotBreak are discarded,
            // so the outcome reaches callers only through the forwarded events.
            _printController.PrintDocument(dataToPrint, "Протокол проведения экзамена в аудитории", out _);
        }
    }
}
