/*
 * Fills a first answer sheet with the region, station and subject codes, a subject abbreviation,
 * and the exam date as day, month and two-digit year. It then adds two barcodes, rotates the page
 * 270 degrees, and adds a QR code whose barcodeC is ShortTokenName.GetXorResult(Barcode).
 */
using System.Collections.Generic;
using System.Drawing;
using Evvetia.Print.PdfHelper;
using Evvetia.Extension;
using PdfPageModifier.Params;

namespace PdfPageModifier.Modifiers.Oge
{
    public class Answer1PdfPageModifier : BlankPdfPageModifier
    {
        public Answer1PdfPageModifier(BlankPageParam param) : base(param)
        {
        }

        protected override byte[] WriteTextToPdf(byte[] pdf)
        {
            var list = new List<TextToPdf>();
            
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.RegionCode:00}", 138, 749));
            // The station code is zero-padded to four digits, so 45 becomes 0045 and fills x 389
            // to 435.8.
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.StationCode:0000}", 389, 749));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.SubjectCode:00}", 215, 692));
            list.AddRange(WriteStringToPdf(14, $"{(PageParam.ExamInfo.SubjectName.Substring(0, 3)).ToUpper()}", 254, 693));
            // The date is split into three two-character groups, each starting 37 units after the
            // previous one. Each group's second digit sits at x + 15.6, leaving a 21.4-unit gap to
            // the next group.
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.ExamDate:dd}", 309, 692));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.ExamDate:MM}", 346, 692));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.ExamDate:yy}", 383, 692));

            pdf = WriteBarcodes(pdf);
            
            return PdfHelper.AddTextToPdf(pdf, list, Color.Black, pageNemper:1);
        }

        private byte[] WriteBarcodes(byte[] pdf)
        {

            var list = new List<BarcodeToPdf>();
            // This horizontal barcode is 138x39 at (53, 686), and its digits show only when
            // WithDigitOnBarcode is true.
            list.Add(
                WriteBarcodesToPdf(
                    PageParam.Barcode,
                    53,
                    686 ,
                    !PageParam.WithDigitOnBarcode,
                    width: 138,
                    height: 39)
            );
            list.Add(
                WriteBarcodesToPdf(
                    PageParam.Barcode,
                    550,
                    692,
                    true,
                    90,
                    120,
                    20)
            );
            return PdfHelper.RotatePdfPage(PdfHelper.AddBarCodeTOPdf(pdf, list), 270);

        }

        protected override byte[] AddQrToPage(byte[] pdf)
        {
            return PdfHelper.AddQRCodeTOPdf(GetBlankQrData(PageParam.ShortTokenName.GetXorResult(PageParam.Barcode)), pdf, 19, 731, 120, 120, 21, 21);
        }
    }
}
