/*
 * Shared base for blank-sheet modifiers. Modify runs the subclass's WriteTextToPdf, then its
 * AddQrToPage, and for test prints adds an extra info block; each step receives the byte array the
 * previous one returned. Subclasses draw fixed layouts from the BlankPageParam. GetBlankQrData
 * gives them one way to build the QR payload from the same parameters, and callers differ only in
 * the barcodeC value they pass.
 */
using System.Collections.Generic;
using System.Drawing;
using BarCodesUtils;
using Evvetia.Print.PdfHelper;
using PdfPageModifier.Params;

namespace PdfPageModifier.Modifiers
{
    public abstract class BlankPdfPageModifier : PdfPageModifier<BlankPageParam>
    {
        protected BlankPdfPageModifier(BlankPageParam param)
        : base(param)
        {

        }

        protected abstract byte[] WriteTextToPdf(byte[] pdf);

        protected abstract byte[] AddQrToPage(byte[] pdf);

        /// <summary>
        /// AddTestPrintInfo ends by rotating the page 180 degrees, so it is kept after the text and
        /// QR steps, which draw at fixed coordinates.
        /// </summary>
        public override byte[] Modify(byte[] pdf)
        {
            pdf = WriteTextToPdf(pdf);
            pdf = AddQrToPage(pdf);

            if (PageParam.IsTestPrint)
            {
                pdf = AddTestPrintInfo(pdf);
            }

            return pdf;
        }

        /// <summary>
        /// Copies the barcode, generation time, computer hash, exam type and the ExamInfo codes
        /// into a QrCodeParam, so ExamInfo must be non-null. barcodeC is the only input that varies
        /// between callers.
        /// </summary>
        protected string GetBlankQrData(string barcodeC)
        {
            return QrCodeGenerator.GetBlankQrData(new QrCodeParam()
            {
                Barcode = PageParam.Barcode,
                TmeGeneration = PageParam.GenerationDate,
                ComputerUniqueHash = PageParam.ComputerUniqueHash,
                RegionCode = PageParam.ExamInfo.RegionCode,
                StationCode = PageParam.ExamInfo.StationCode,
                SubjectCode = PageParam.ExamInfo.SubjectCode,
                PositionNumber = PageParam.ExamInfo.PositionNumber,
                IsReserve = PageParam.ExamInfo.IsReserve,
                examType = PageParam.ExamType,
                BarcodeC = barcodeC,
                AuditoriumCode = PageParam.ExamInfo.AuditoriumCode
            });
        }

        /// <summary>
        /// Draws an image box and five 9-point lines offset from the origin (363, 401), then
        /// rotates the page 180 degrees. The image sits at (416, 448) with size 157x65, and the
        /// caption at (445, 502). The auditorium, computer, exam-date and print-time lines sit at x
        /// 421 and y 490, 478, 466 and 454, stepping down 12 each time.
        /// </summary>
        protected byte[] AddTestPrintInfo(byte[] pdf)
        {
            var info = this.PageParam.ExamInfo;
            // The 0000 format pads, so auditorium 12 prints as 0012. Computer 5 prints as 005,
            // followed by the reserve marker when IsReserve is true.
            var aud = $"№ аудитории: {info.AuditoriumCode:0000}";
            var comp = $"№ компьютера: {info.PositionNumber:000}{(info.IsReserve ? " (Резерв)" : "")}";
            var exDate = $"Дата экзамена: {info.ExamDate:dd.MM.yyyy}";
            var prDate = $"Время печати: {PageParam.GenerationDate:dd.MM.yyyy HH:mm:ss}";

            var x = 363f;
            var y = 401f;

            pdf = PdfHelper.Addimg(pdf, 53 + x, 47 + y, 157, 65);

            pdf = PdfHelper.AddTextToPdf(pdf, new List<TextToPdf>
            {
                new TextToPdf
                {
                    FontSize = 9, Message = "Тестовый комплект ЭМ", PageNumbers = 1, XPos = x+82, YPos = y+101,
                }
            }, Color.Black, 0, false);
            pdf = PdfHelper.AddTextToPdf(pdf, new List<TextToPdf>
            {
                new TextToPdf
                {
                    FontSize = 9, Message = aud, PageNumbers = 1, XPos =x+58, YPos = y+101-12,
                }
            }, Color.Black, 0, false);
            pdf = PdfHelper.AddTextToPdf(pdf, new List<TextToPdf>
            {
                new TextToPdf
                {
                    FontSize = 9, Message = comp, PageNumbers = 1, XPos = x+58, YPos = y+101-12 - 12,
                }
            }, Color.Black, 0, false);
            pdf = PdfHelper.AddTextToPdf(pdf, new List<TextToPdf>
            {
                new TextToPdf
                {
                    FontSize = 9, Message = exDate, PageNumbers = 1, XPos = x+58, YPos = y+101-12 - 24,
                }
            }, Color.Black, 0, false);
            pdf = PdfHelper.AddTextToPdf(pdf, new List<TextToPdf>
            {
                new TextToPdf
                {
                    FontSize = 9, Message = prDate, PageNumbers = 1, XPos = x+58, YPos = y+101-12 - 36,
                }
            }, Color.Black, 0, false);

            return PdfHelper.RotatePdfPage(pdf, 180, null);
        }
    }
}
