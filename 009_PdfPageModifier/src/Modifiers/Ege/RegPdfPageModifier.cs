/*
 * Stamps exam details, two barcodes and a QR code onto a blank answer page by overriding the base
 * modifier's text and QR hooks. WriteTextToPdf collects text runs at fixed positions, then calls
 * WriteBarcodes, which draws both barcodes and rotates the page 270 degrees. Only after that is
 * the collected text added in black. AddQrToPage separately encodes the barcode XORed with the
 * short token name.
 */
using System.Collections.Generic;
using System.Drawing;
using Evvetia.Extension;
using Evvetia.Print.PdfHelper;
using PdfPageModifier.Params;

namespace PdfPageModifier.Modifiers.Ege
{
    public class RegPdfPageModifier : BlankPdfPageModifier
    {
        public RegPdfPageModifier(BlankPageParam param) : base(param)
        {
        }

        protected override byte[] WriteTextToPdf(byte[] pdf)
        {
            var list = new List<TextToPdf>();
            // Codes are zero-padded to fixed widths, so region 5 prints as "05" and station 42 as
            // "0042".
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.RegionCode:00}", 138, 741));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.StationCode:0000}", 388, 741));

            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.SubjectCode:00}", 233, 685));
            // SubjectName needs at least three characters, or Substring throws; only its first
            // three letters, upper-cased, are printed, in a smaller 14-point size.
            list.AddRange(
                WriteStringToPdf(
                    14,
                    PageParam.ExamInfo.SubjectName.Substring(0, 3).ToUpper(),
                    279,
                    685));
            // The exam date is split into day, month and two-digit year, each printed at its own x
            // position on the same row.
            list.AddRange(WriteStringToPdf(18,
                $"{PageParam.ExamInfo.ExamDate:dd}", 342, 685));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.ExamDate:MM}", 379, 685));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.ExamDate:yy}", 415, 685));

            // Barcodes go on first, so the text is written onto the page after the rotation.
            pdf = WriteBarcodes(pdf);

            return PdfHelper.AddTextToPdf(pdf, list, Color.Black);
        }

        protected override byte[] AddQrToPage(byte[] pdf)
        {
            // The QR payload comes from XORing the short token name with the barcode, then passing
            // the result through GetBlankQrData.
            var qrData = GetBlankQrData(PageParam.ShortTokenName.GetXorResult(PageParam.Barcode));
            return PdfHelper.AddQRCodeTOPdf(
                qrData,
                pdf,
                19,
                731,
                120,
                120,
                21,
                21,
                iTextSharp.text.pdf.qrcode.ErrorCorrectionLevel.M,
                1.17f);
        }

        private byte[] WriteBarcodes(byte[] pdf)
        {
            // The second barcode is rotated 90 degrees and never shows its digits; the first
            // shows them only when WithDigitOnBarcode is true.
            var list = new List<BarcodeToPdf>
                       {
                           WriteBarcodesToPdf(
                               PageParam.Barcode,
                               53F,
                               676F,
                               !PageParam.WithDigitOnBarcode,
                               0,
                               138F,
                               39F),
                           WriteBarcodesToPdf(
                               PageParam.Barcode,
                               550F,
                               692F,
                               true,
                               90,
                               120F,
                               20F)
                       };

            pdf = PdfHelper.AddBarCodeTOPdf(pdf, list);

            return PdfHelper.RotatePdfPage(pdf, 270);
        }
    }
}
