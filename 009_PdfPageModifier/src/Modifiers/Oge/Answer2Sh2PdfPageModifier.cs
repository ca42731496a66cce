/*
 * Fills the second sheet of a two-sheet answer form with the same codes and barcodes as sheet one,
 * plus sheet number 2. Its QR code is built from LinkedBarcode rather than a GetXorResult value,
 * and the linked code is not printed as text here.
 */
using System.Collections.Generic;
using System.Drawing;
using Evvetia.Print.PdfHelper;
using PdfPageModifier.Params;

namespace PdfPageModifier.Modifiers.Oge
{
    public class Answer2Sh2PdfPageModifier : BlankPdfPageModifier
    {
        public Answer2Sh2PdfPageModifier(BlankPageParam param) : base(param)
        {
        }

        protected override byte[] WriteTextToPdf(byte[] pdf)
        {
            var list = new List<TextToPdf>();
            
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.RegionCode:00}", 164 , 758));
            list.AddRange(WriteStringToPdf(18, $"{PageParam.ExamInfo.SubjectCode:00}", 231, 758));
            // SubjectName must have three or more characters, or Substring throws.
            list.AddRange(WriteStringToPdf(14, $"{(PageParam.ExamInfo.SubjectName.Substring(0, 3)).ToUpper()}", 299,759));
            list.AddRange(WriteStringToPdf(16, "2", 481.5f, 732));
            pdf = WriteBarcodes(pdf);
            
            return PdfHelper.AddTextToPdf(pdf, list, Color.Black, pageNemper:1);
        }
        
        protected override byte[] AddQrToPage(byte[] pdf)
        {
            // If LinkedBarcode is left at its constructor default, the QR still gets a
            // 13-character value.
            return PdfHelper.AddQRCodeTOPdf(GetBlankQrData(PageParam.LinkedBarcode), pdf, 19, 731, 120, 120, 21, 21);
        }
        
        private byte[] WriteBarcodes(byte[] pdf)
        {

            var list = new List<BarcodeToPdf>();
            // Digits show under this barcode only when WithDigitOnBarcode is true.
            list.Add(
                WriteBarcodesToPdf(
                    PageParam.Barcode,
                    53,
                    680 ,
                    !PageParam.WithDigitOnBarcode,
                    width: 138,
                    height: 39)
            );
            // The vertical copy sits at (550, 692), rotated 90 degrees and sized 120x20, with its
            // digits always hidden.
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
