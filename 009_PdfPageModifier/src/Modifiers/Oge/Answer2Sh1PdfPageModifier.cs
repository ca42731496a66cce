/*
 * Fills the first sheet of a two-sheet answer form with the region, subject, abbreviation and
 * sheet number 1 as spaced characters. It adds two barcodes of Barcode and rotates the page 270
 * degrees. The QR step prints LinkedBarcode and adds a QR code whose barcodeC is
 * ShortTokenName.GetXorResult(Barcode).
 */
using System.Collections.Generic;
using System.Drawing;
using Evvetia.Print.PdfHelper;
using Evvetia.Extension;
using PdfPageModifier.Params;

namespace PdfPageModifier.Modifiers.Oge
{
    public class Answer2Sh1PdfPageModifier : BlankPdfPageModifier
    {
        public Answer2Sh1PdfPageModifier(BlankPageParam param) : base(param)
        {
        }

        protected override byte[] WriteTextToPdf(byte[] pdf)
        {
            var list = new List<TextToPdf>();
            
            // Region 7 formats as 07, written at x 164 and 179.6.
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.RegionCode:00}", 164, 758));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.SubjectCode:00}", 231, 758));
            list.AddRange(WriteStringToPdf(14, $"{(PageParam.ExamInfo.SubjectName.Substring(0,3)).ToUpper()}", 299 , 759));
            // This is the sheet number; the matching sheet-2 modifier writes 2 at this position.
            list.AddRange(WriteStringToPdf(16, "1", 481.5f, 732));
            
            pdf = WriteBarcodes(pdf);
            
            return PdfHelper.AddTextToPdf(pdf, list, Color.Black, pageNemper:1);
        }

        protected override byte[] AddQrToPage(byte[] pdf)
        {
            var list = new List<TextToPdf>();
            list.AddRange(WriteStringToPdf(16, PageParam.LinkedBarcode, 225, 732));
            // The linked barcode text is added first, and the QR code is then drawn onto that
            // updated array, tPdf.
            var tPdf = PdfHelper.AddTextToPdf(pdf, list, Color.Black, 1, false);
            return PdfHelper.AddQRCodeTOPdf(GetBlankQrData(PageParam.ShortTokenName.GetXorResult(PageParam.Barcode)), tPdf, 19, 731, 120, 120, 21, 21);
        }
        
        private byte[] WriteBarcodes(byte[] pdf)
        {

            var list = new List<BarcodeToPdf>();
            // This barcode is 138x39 and placed at y 680, six units lower than on this exam type's
            // first answer sheet.
            list.Add(
                WriteBarcodesToPdf(
                    PageParam.Barcode,
                    53,
                    680 ,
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
    }
}
