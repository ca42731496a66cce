using System.Drawing;
using Evvetia.Print.PdfHelper;
using PdfPageModifier.Params;

namespace PdfPageModifier.Modifiers
{
    /// <summary>
    /// Writes the EVVETIA number, the sheet name with the check barcode, and the copy index onto a
    /// check page.
    /// </summary>
    public class CheckPageModifier : PdfPageModifier<CheckPageParam>
    {
        public CheckPageModifier(CheckPageParam param)
        : base(param)
        {

        }
        
        public override byte[] Modify(byte[] pdf)
        {
            // A null parameter leaves the PDF untouched rather than throwing.
            if (PageParam != null)
            {
                pdf = PdfHelper.AddTextToPdf(pdf, "КИМ № " + PageParam.EvvetiaNumber, 60, 420, 435, Color.Black);
                pdf = PdfHelper.AddTextToPdf(pdf, PageParam.BlankName + " № " + PageParam.CheckBarcode, 50, 420, 365, Color.Black);
                
                return AddExemplarNumberToPdf(pdf, PageParam.EvvetiaIndex);
            }

            return pdf;
        }
    }
}
