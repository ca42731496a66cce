namespace PdfPageModifier.Params
{
    /// <summary>
    /// Input for OtherPageModifier; EvvetiaNumber becomes both barcodes and the printed label.
    /// </summary>
    public class OtherPageParam
    {
        public int EvvetiaIndex { get; set; }
        public string EvvetiaNumber { get; set; }
    }
}
