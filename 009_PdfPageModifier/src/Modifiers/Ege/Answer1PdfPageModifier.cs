/*
 * Fills an answer sheet with the region and subject codes and a three-letter subject abbreviation,
 * each written as per-character text. It then adds a horizontal and a vertical barcode, and
 * finally a QR code whose barcodeC is ShortTokenName.GetXorResult(Barcode).
 */
using System.Collections.Generic;
using System.Drawing;
using Evvetia.Print.PdfHelper;
using Evvetia.Extension;
using PdfPageModifier.Params;

namespace PdfPageModifier.Modifiers.Ege
{
    public class Answer1PdfPageModifier : BlankPdfPageModifier
    {
        public Answer1PdfPageModifier(BlankPageParam param) : base(param)
        {
        }

        protected override byte[] WriteTextToPdf(byte[] pdf)
        {
            var list = new List<TextToPdf>();
            
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.RegionCode:00}", 146, 750));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.SubjectCode:00}", 194 , 750));
            // SubjectName must hold at least three characters, otherwise Substring throws; the
            // abbreviation is upper-cased.
            list.AddRange(WriteStringToPdf(14, $"{(PageParam.ExamInfo.SubjectName.Substring(0, 3)).ToUpper()}",244 , 750));

            // The barcodes are drawn, and the page is rotated 270 degrees, before the collected
            // text list is added.
            pdf = WriteBarcodes(pdf);
            
            return PdfHelper.AddTextToPdf(pdf, list, Color.Black, pageNemper:1);
        }
        private byte[] WriteBarcodes(byte[] pdf)
        {
            
            // The first barcode hides its digits unless WithDigitOnBarcode is set. The second,
            // rotated 90 degrees at (550, 692), always hides them.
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

        protected override byte[] AddQrToPage(byte[] pdf)
        {
            return PdfHelper.AddQRCodeTOPdf(GetBlankQrData(PageParam.ShortTokenName.GetXorResult(PageParam.Barcode)), pdf, 19, 731, 120, 120, 21, 21);
        }
    }
}
