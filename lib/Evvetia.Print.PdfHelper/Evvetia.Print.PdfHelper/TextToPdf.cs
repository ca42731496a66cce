namespace Evvetia.Print.PdfHelper
{
    /// <summary>
    /// A text placed by PdfHelper.AddTextToPdf: its baseline starts at (XPos, YPos) on page PageNumbers.
    /// </summary>
    public class TextToPdf
    {
        public float FontSize { get; set; }
        public string Message { get; set; }
        public float XPos { get; set; }
        public float YPos { get; set; }
        public int PageNumbers { get; set; }
    }
}
