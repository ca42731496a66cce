using System;
using System.IO;
using Evvetia.Print.PdfHelper.Common;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Evvetia.Print.PdfHelper.Reports.Journals
{
    public enum FontName
    {
        Arial
    }

    /// <summary>
    /// Writes plain text (a journal) into an A4 PDF file; the file is complete once the writer is disposed.
    /// </summary>
    public class PdfTextWriter : IDisposable
    {
        private readonly Document _document;
        private readonly Font _font;

        public PdfTextWriter(FontName fontName, string fileName)
        {
            // Arial is the only font name; PdfFonts stands in DejaVu Sans where Arial is not installed.
            _font = new Font(PdfFonts.GetFont(false), 10);
            _document = new Document(PageSize.A4);
            PdfWriter.GetInstance(_document, new FileStream(fileName, FileMode.Create));
            _document.Open();
        }

        public void AddText(string text)
        {
            _document.Add(new Paragraph(text.Replace("\t", "    "), _font));
        }

        public void Dispose()
        {
            _document.Close();
        }
    }
}
