/*
 * Modify passes the page bytes through three steps in turn: the barcodes, the caption text and the
 * copy label. Each step takes the array the previous one returned. PageParam must be non-null,
 * because it is read without a check.
 */
using System.Collections.Generic;
using Evvetia.Print.PdfHelper;
using PdfPageModifier.Params;

namespace PdfPageModifier.Modifiers
{
    /// <summary>
    /// Labels an exam-material page with its EVVETIA number as two Code128 barcodes, a rotated caption
    /// and the copy index.
    /// </summary>
    public class OtherPageModifier : PdfPageModifier<OtherPageParam>
    {
        public OtherPageModifier(OtherPageParam param) : base(param)
        {

        }

        public override byte[] Modify(byte[] pdf)
        {
            pdf = CreateEvvetiaBarcode(pdf, PageParam.EvvetiaNumber);
            pdf = PdfHelper.AddTextToPdf(pdf, "КИМ № " + PageParam.EvvetiaNumber, 24, 794, 434, rotation: -90);
            return AddExemplarNumberToPdf(pdf, PageParam.EvvetiaIndex);
        }

        private byte[] CreateEvvetiaBarcode(byte[] evvetia, string evvetiaNumber)
        {
            var list = new List<BarcodeToPdf>();

            // The vertical barcode is 203x24 at (794, 75), rotated -90 degrees, on the same x as
            // the rotated caption.
            var verticalBarcode = WriteBarcodesToPdf(evvetiaNumber, 794, 75, true, -90, 203, 24);
            // WriteBarcodesToPdf sets no barcode type, so each item gets Code128 here.
            verticalBarcode.BarcodeType = BarcodeType.Code128;
            list.Add(verticalBarcode);

            var horizontalBarcode = WriteBarcodesToPdf(evvetiaNumber, 584, 23, true, 0, 203, 24);
            horizontalBarcode.BarcodeType = BarcodeType.Code128;
            list.Add(horizontalBarcode);

            return PdfHelper.AddBarCodeTOPdf(evvetia, list);
        }
    }
}
