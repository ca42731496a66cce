/*
 * Fills the first sheet of a two-sheet answer form with the region code, subject code and subject
 * abbreviation as spaced characters, plus the sheet number 1 and two copies of Barcode. The QR
 * step prints the LinkedBarcode digits and adds a QR code whose barcodeC comes from
 * ShortTokenName.GetXorResult(Barcode).
 */
using System.Collections.Generic;
using System.Drawing;
using Evvetia.Print.PdfHelper;
using Evvetia.Extension;
using PdfPageModifier.Params;

namespace PdfPageModifier.Modifiers.Ege
{
    public class Answer2Sh1PdfPageModifier : BlankPdfPageModifier
    {
        public Answer2Sh1PdfPageModifier(BlankPageParam param) : base(param)
        {
        }

        protected override byte[] WriteTextToPdf(byte[] pdf)
        {
            var list = new List<TextToPdf>();
            
            // Each code is split into characters 15.6 units apart, so region 7 formats as 07 and
            // lands at x 164 and 179.6.
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.RegionCode:00}", 164, 758));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.SubjectCode:00}", 231, 758));
            list.AddRange(WriteStringToPdf(14, $"{(PageParam.ExamInfo.SubjectName.Substring(0, 3)).ToUpper()}", 299, 759));
            // The sheet index is printed in its own box; the sheet-2 modifier writes 2 at the same
            // spot.
            list.AddRange(WriteStringToPdf(16, "1", 481.5f, 732));
            pdf = WriteBarcodes(pdf);
            
            return PdfHelper.AddTextToPdf(pdf, list, Color.Black, pageNemper:1);
        }

        protected override byte[] AddQrToPage(byte[] pdf)
        {
            var list = new List<TextToPdf>();
            // LinkedBarcode is printed character by character from x 225, so a 13-character value
            // spans 12 × 15.6 = 187.2 units to its last glyph.
            list.AddRange(WriteStringToPdf(16, PageParam.LinkedBarcode, 225 , 732));
            var tPdf = PdfHelper.AddTextToPdf(pdf, list, Color.Black, 1, false);
            return PdfHelper.AddQRCodeTOPdf(GetBlankQrData(PageParam.ShortTokenName.GetXorResult(PageParam.Barcode)), tPdf, 19, 731, 120, 120, 21, 21);
        }

        private byte[] WriteBarcodes(byte[] pdf)
        {
            
            var list = new List<BarcodeToPdf>
            {
                WriteBarcodesToPdf(
                    PageParam.Barcode,
                    60,
                    686,
                    !PageParam.WithDigitOnBarcode, 
                    width: 131 ,
                    height: 30 )
                ,
                WriteBarcodesToPdf(
                    PageParam.Barcode,
                    550,
                    692,
                    true,
                    90,
                    120,
                    20
                )
            };
            pdf = PdfHelper.AddBarCodeTOPdf(pdf, list);
			return PdfHelper.RotatePdfPage(pdf, 270);
        }
    }
}
