/*
 * Fills a registration form with the same field layout as this exam type's first answer sheet:
 * region, station and subject codes, the subject abbreviation, and the exam date in three groups.
 * It then adds two barcodes, rotates the page 270 degrees, and adds a QR code whose barcodeC is
 * ShortTokenName.GetXorResult(Barcode).
 */
using System.Collections.Generic;
using System.Drawing;
using Evvetia.Print.PdfHelper;
using Evvetia.Extension;
using PdfPageModifier.Params;

namespace PdfPageModifier.Modifiers.Oge
{
    public class RegPdfPageModifier : BlankPdfPageModifier
    {
        public RegPdfPageModifier(BlankPageParam param) : base(param)
        {
        }

        protected override byte[] WriteTextToPdf(byte[] pdf)
        {
            var list = new List<TextToPdf>();
            
            // Codes are written one character per cell, 15.6 units apart, so region 7 becomes 07
            // at x 138 and 153.6.
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.RegionCode:00}", 138, 749));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.StationCode:0000}", 389, 749));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.SubjectCode:00}", 215, 692));
            // The abbreviation uses the first three characters of SubjectName, upper-cased;
            // shorter names make Substring throw.
            list.AddRange(WriteStringToPdf(14, $"{(PageParam.ExamInfo.SubjectName.Substring(0, 3)).ToUpper()}", 254, 693));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.ExamDate:dd}", 309, 692));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.ExamDate:MM}", 346, 692));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.ExamDate:yy}", 383, 692));

            // The barcodes and the rotation happen before the text list is added.
            pdf = WriteBarcodes(pdf);
            
            return PdfHelper.AddTextToPdf(pdf, list, Color.Black, pageNemper:1);
        }
        
        protected override byte[] AddQrToPage(byte[] pdf)
        {
            return PdfHelper.AddQRCodeTOPdf(GetBlankQrData(PageParam.ShortTokenName.GetXorResult(PageParam.Barcode)), pdf, 19, 731, 120, 120, 21, 21);
        }

        private byte[] WriteBarcodes(byte[] pdf)
        {
            
            // The horizontal barcode is 138x39 at (53, 686), with its digits set by
            // WithDigitOnBarcode. The vertical barcode is rotated 90 degrees, with its digits
            // always hidden.
            var list = new List<BarcodeToPdf>
            {
                WriteBarcodesToPdf(
                    PageParam.Barcode,
                    53,
                    686,
                    !PageParam.WithDigitOnBarcode,
                    width: 138,
                    height: 39),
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
