/*
 * Prints a one-page portrait test sheet that shows a printer's name, so a user can match a
 * physical printer to its name in the list. The constructor creates and configures a Foxit
 * PrintJob for that printer and throws PrinterUnavailableException if it cannot. PrintDocument
 * then draws fixed text lines and the printer name onto a blank PDF and sends it. Job exposes the
 * PrintJob so callers can inspect it or subscribe to its events.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using Foxit.PDF.Printing;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.PdfHelper;
namespace Evvetia.Print.Client.Core.Core.PrinterControllers
{
    public class PrintTestPageController
    {
        private PrintJob _job;

        private readonly string _printerName;

        public string PrinterName
        {
            get { return _printerName; }
        }

        public PrintJob Job
        {
            get { return this._job; }
        }

        public PrintTestPageController(string printerName)
        {
            _printerName = printerName;
            InitJob(printerName);
        }

        private void InitJob(string printerName)
        {
            // This class does not derive from BasePrinterController, whose static constructor
            // registers the license, so it registers the license itself before creating a job.
            PrintJob.AddLicense("YOUR_FOXIT_LICENSE_KEY");
            try
            {
                _job = new PrintJob(printerName);
                _job.DocumentName = Guid.NewGuid().ToString();
            }
            catch (Exception e)
            {
                // Any creation error becomes PrinterUnavailableException; its message names the
                // printer reported by the configurator, not printerName.
                throw new PrinterUnavailableException($"Принтер {AutofacBuilder.Get<IConfigurator>().Printer.GetPrinter()} недоступен");
            }
            // Same job setup as the variant controller except for portrait orientation:
            // monochrome, short-edge duplex where available, 300 dpi, one copy and A4.
            if (_job.Printer.Color)
            {
                _job.PrintOptions.Color = false;
            }
            if (_job.Printer.Duplex)
            {
                _job.PrintOptions.DuplexMode = DuplexMode.ShortEdge;
            }
            _job.PrintOptions.SetResolutionByDpi(300);
            _job.PrintOptions.Copies = 1;
            _job.PrintOptions.PaperSize = _job.Printer.PaperSizes.A4;
            _job.PrintOptions.Orientation.Type = OrientationType.Portrait;
            _job.PrintOptions.PrintAnnotations = false;

            var prnSet = new PrinterSettings
            {
                Copies = 1,
                PrintToFile = false,
                PrintRange = PrintRange.AllPages,
                Duplex = Duplex.Simplex
            };
            prnSet.DefaultPageSettings.Landscape = true;
            prnSet.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
            var paperSize = new PaperSize { RawKind = 9, Width = 827, Height = 1169 };
            prnSet.DefaultPageSettings.PaperSize = paperSize;
        }


        public void PrintDocument()
        {
            var emptyPdf = PdfHelper.PdfHelper.CreateEmpryDocument(includeQrCode: false);

            var text1 = @"Тестовая страница для";
            var text2 = @"определения имени принтера";

            var text3 = @"Печать тестовой страницы для определения имени принтера";
            var text4 = @"выполнена успешно.";
            var text5 = @"Имя принтера:";
            var text7 = @"Для печати экзаменационных материалов на данном принтере";
            var text8 = @"выберите его имя в выпадающем списке.";

            // Each AddTextToPdf call returns new bytes that feed the next call, so all the lines
            // build up on one page. Every line starts at X 28, with Y falling from 750 to 510; the
            // two heading lines use size 32 and the rest use 16.
            emptyPdf = PdfHelper.PdfHelper.AddTextToPdf(emptyPdf, text1, 32, new PointF { X = 28, Y = 750 }, Color.Black, null, 0, false);
            emptyPdf = PdfHelper.PdfHelper.AddTextToPdf(emptyPdf, text2, 32, new PointF { X = 28, Y = 720 }, Color.Black, null, 0, false);
            emptyPdf = PdfHelper.PdfHelper.AddTextToPdf(emptyPdf, text3, 16, new PointF { X = 28, Y = 670 }, Color.Black, null, 0, false);
            emptyPdf = PdfHelper.PdfHelper.AddTextToPdf(emptyPdf, text4, 16, new PointF { X = 28, Y = 650 }, Color.Black, null, 0, false);
            emptyPdf = PdfHelper.PdfHelper.AddTextToPdf(emptyPdf, text5, 16, new PointF { X = 28, Y = 600 }, Color.Black, null, 0, true);
            // The printer name itself, the only text that differs from one test sheet to the next.
            emptyPdf = PdfHelper.PdfHelper.AddTextToPdf(emptyPdf, _printerName, 16, new PointF { X = 28, Y = 580 }, Color.Black, null, 0, false);
            emptyPdf = PdfHelper.PdfHelper.AddTextToPdf(emptyPdf, text7, 16, new PointF { X = 28, Y = 530 }, Color.Black, null, 0, false);
            emptyPdf = PdfHelper.PdfHelper.AddTextToPdf(emptyPdf, text8, 16, new PointF { X = 28, Y = 510 }, Color.Black, null, 0, false);
            _job.Pages.Add(new InputPdf(emptyPdf));
            _job.Print();
        }
    }
}
