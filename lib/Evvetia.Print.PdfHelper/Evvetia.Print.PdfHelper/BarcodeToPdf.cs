/*
 * Describes one barcode for PdfHelper.AddBarCodeTOPdf, which reads every field except BarcodeType
 * and always draws Code128.
 */
namespace Evvetia.Print.PdfHelper
{
    /// <summary>
    /// A barcode placed by PdfHelper.AddBarCodeTOPdf.
    /// </summary>
    public class BarcodeToPdf
    {
        /// <summary>
        /// A 1-based page number; 0 or less places the barcode on the first page.
        /// </summary>
        public int PageNumbers { get; set; }
        public bool WithoutDigit { get; set; }
        public int BarCodeRotation { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public string Code { get; set; }
        public float XPos { get; set; }
        public float YPos { get; set; }
        public BarcodeType BarcodeType { get; set; }
    }

    public enum BarcodeType
    {
        Code128
    }
}
