/*
 * Input for CheckPageModifier: copy index, number, sheet name and check barcode.
 */
namespace PdfPageModifier.Params
{
    public class CheckPageParam
    {
        public int EvvetiaIndex { get; set; }
        public string EvvetiaNumber { get; set; }
        public string BlankName { get; set; }
        public string CheckBarcode { get; set; }
    }
}
