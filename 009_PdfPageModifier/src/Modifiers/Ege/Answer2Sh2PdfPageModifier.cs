/*
 * Fills the second sheet of a two-sheet answer form with the same codes and barcodes as the first
 * sheet. It writes sheet number 2 and feeds LinkedBarcode into the QR payload, not a GetXorResult
 * value.
 */
using System.Collections.Generic;
using System.Drawing;
using Evvetia.Print.PdfHelper;
using PdfPageModifier.Params;

namespace PdfPageModifier.Modifiers.Ege
{
    public class Answer2Sh2PdfPageModifier : BlankPdfPageModifier
    {
        public Answer2Sh2PdfPageModifier(BlankPageParam param) : base(param)
        {
        }

        protected override byte[] WriteTextToPdf(byte[] pdf)
        {
            var list = new List<TextToPdf>();
            
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.RegionCode:00}", 164, 758));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.SubjectCode:00}", 231, 758));
            // Substring(0, 3) requires a SubjectName of at least three characters.
            list.AddRange(WriteStringToPdf(14, $"{(PageParam.ExamInfo.SubjectName.Substring(0,3)).ToUpper()}", 299 , 759));
            list.AddRange(WriteStringToPdf(16, "2", 481.5f, 732));
            pdf = WriteBarcodes(pdf);
            
            return PdfHelper.AddTextToPdf(pdf, list, Color.Black, pageNemper:1);
        }
        
        protected override byte[] AddQrToPage(byte[] pdf)
        {
            // LinkedBarcode is only encoded here, not printed. When the caller leaves it unset,
            // the QR carries the 13-character default from BlankPageParam.
            return PdfHelper.AddQRCodeTOPdf(GetBlankQrData(PageParam.LinkedBarcode), pdf, 19, 731, 120, 120, 21, 21);
        }
        
        private byte[] WriteBarcodes(byte[] pdf)
        {
            
            // Both barcodes encode this sheet's own Barcode; the vertical one never shows digits.
            var list = new List<BarcodeToPdf>
            {
                WriteBarcodesToPdf(
                    PageParam.Barcode,
                    60,
                    686,
                    !PageParam.WithDigitOnBarcode,
                    width: 131,
                    height: 30),
                WriteBarcodesToPdf(
                    PageParam.Barcode,
                    550,
                    692,
                    true,
                    90,
                    120,
                    20)
            };
            pdf = PdfHelper.AddBarCodeTOPdf(pdf, list);
			return PdfHelper.RotatePdfPage(pdf, 270);
        }
    }
}
