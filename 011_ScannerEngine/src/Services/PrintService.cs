/*
 * Prints a PDF held in memory to a named printer through the Foxit print library, while also
 * building a System.Drawing PrinterSettings and PrintDocument pair kept in properties. PrintPdf
 * runs the steps in a fixed order: settings, then the job, then SetPrinter, then the print.
 * SetPrinter writes into the PrinterSettings that InitializeSettings just created, so calling it
 * first would fail on a null property. The job, settings and page count live in instance fields
 * that each call replaces, so calls on one instance share them.
 */
using Foxit.PDF.Printing;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.WMI;
using Evvetia.Print.PdfHelper;
using Scanner.Engine.Interfaces;
using System;
using System.Drawing.Printing;
using System.Linq;

namespace Scanner.Engine.Services
{
    public class PrintService : IPrintService
    {
        private readonly IWmiService _wmiService;
        private readonly ILogger _logger;
        /// <summary>
        /// Replaced by InitializeJob on every PrintPdf call.
        /// </summary>
        protected PrintJob _job;

        /// <summary>
        /// Set from the PDF's page count by PrintDocument before the job is sent.
        /// </summary>
        protected int _pagesCount;

        public PrintService(IWmiService wmiService, ILogger logger)
        {
            _wmiService = wmiService;
            _logger = logger;
        }

        public string[] GetPrinterList()
        {
            // Passes true to the WMI lookup and copies the result into an array.
            return _wmiService.FindLocalPrinters(true).ToArray();
        }

        /// <summary>
        /// Runs once, before the type is first used, so the license is registered before any
        /// PrintJob is built.
        /// </summary>
        static PrintService()
        {
            PrintJob.AddLicense("YOUR-FOXIT-PRINT-LICENSE-KEY");
        }
        public PrinterSettings PrinterSettings { get; set; }
        protected PrintDocument Document { get; set; }

        /// <summary>
        /// onPrinted receives false only when PrintDocument caught an error; errors from
        /// InitializeJob propagate, and then the callback is not called.
        /// </summary>
        public void PrintPdf(string printerName, byte[] doc, string docName, Action<bool> onPrinted = null)
        {
            InitializeSettings(false);
            InitializeJob(printerName, OrientationType.Landscape);
            // Uses the name the job resolved rather than the argument.
            SetPrinter(_job.Printer.Name);
            var result = PrintDocument(doc, docName);
            if (onPrinted != null) onPrinted(result);
        }


        private void InitializeSettings(bool landscape)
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

            // Width and height are in hundredths of an inch, so 827 by 1169 gives 8.27 by 11.69
            // inches.
            var paperSize = new PaperSize
            {
                RawKind = 77,
                Width = 827,
                Height = 1169
            };

            PrinterSettings.DefaultPageSettings.PaperSize = paperSize;
            Document = new PrintDocument
            {
                PrinterSettings = PrinterSettings,
                PrintController = new StandardPrintController(),
                DocumentName = Guid.NewGuid().ToString()
            };
        }
        private void InitializeJob(string printerName, OrientationType orientationType)
        {
            try
            {
                // Color and duplex are switched off only when the printer reports support for
                // them.
                _job = new PrintJob(printerName);

                if (_job.Printer.Color)
                    _job.PrintOptions.Color = false;

                if (_job.Printer.Duplex)
                    _job.PrintOptions.DuplexMode = DuplexMode.Simplex;

                _job.PrintOptions.SetResolutionByDpi(600);
                _job.Failed += _job_Failed;
                _job.PrintOptions.Copies = 1;
            }
            catch (Exception e)
            {
                _logger.Error(e, true);
                throw e;
            }
            // These settings sit outside the try, so their errors propagate without being logged.
            _job.PrintOptions.PaperSize = _job.Printer.PaperSizes.A4;
            _job.PrintOptions.Orientation.Type = orientationType;
            _job.PrintOptions.Scaling = PageScaling.ActualSize;
            _job.PrintOptions.PrintAnnotations = false;
        }

        public void SetPrinter(string printerName)
        {
            PrinterSettings.PrinterName = printerName;
        }
        private bool PrintDocument(byte[] page, string documentName)
        {
            try
            {
                _pagesCount = PdfHelper.PdfPageCount(page);
                // The job and the PrintDocument get the same fresh GUID name, replacing the one
                // set in InitializeSettings.
                _job.DocumentName = Document.DocumentName = Guid.NewGuid().ToString();
                _job.Pages.Add(new InputPdf(page));
                _job.Print();
                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e, true);
                return false;
            }
        }

        private void _job_Failed(object sender, PrintJobFailedEventArgs e)
        {
        }

    }
}
