using System.Drawing.Printing;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Evvetia.Print.PdfHelper
{
    /// <summary>
    /// Prepares a variant's pages for stamping.
    /// </summary>
    public class PdfPrepare
    {
        /// <summary>
        /// Puts every page, upright and shrunk to fit inside the margins (points), in the middle of a landscape
        /// A4 page, on an optional-content layer named after the variant number. The margins stay free for
        /// what OtherPageModifier and CheckPageModifier stamp there (labels on the right edge and at the
        /// bottom of a landscape page).
        /// </summary>
        public byte[] CreateLayer(string evvetiaNumber, byte[] pdf, Margins margins)
        {
            var reader = new PdfReader(pdf);
            using (var stream = new MemoryStream())
            {
                var sheet = new Rectangle(PageSize.A4.Height, PageSize.A4.Width);
                var document = new Document(sheet);
                var writer = PdfWriter.GetInstance(document, stream);
                writer.PdfVersion = PdfWriter.VERSION_1_5;
                document.Open();
                var layer = new PdfLayer(evvetiaNumber, writer);
                for (var i = 1; i <= reader.NumberOfPages; i++)
                {
                    document.NewPage();
                    var size = reader.GetPageSizeWithRotation(i);
                    var page = writer.GetImportedPage(reader, i);
                    var areaWidth = sheet.Width - margins.Left - margins.Right;
                    var areaHeight = sheet.Height - margins.Top - margins.Bottom;
                    var scale = System.Math.Min(areaWidth / size.Width, areaHeight / size.Height);
                    var x = margins.Left + (areaWidth - size.Width * scale) / 2;
                    var y = margins.Bottom + (areaHeight - size.Height * scale) / 2;

                    var content = writer.DirectContent;
                    content.BeginLayer(layer);
                    AddPage(content, page, reader.GetPageRotation(i), scale, x, y, size);
                    content.EndLayer();
                }
                document.Close();
                reader.Close();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Draws the imported page upright (its /Rotate applied) and scaled at (x, y).
        /// </summary>
        private static void AddPage(PdfContentByte content, PdfImportedPage page, int rotation, float scale, float x,
            float y, Rectangle size)
        {
            switch (rotation)
            {
                case 90:
                    content.AddTemplate(page, 0, -scale, scale, 0, x, y + size.Height * scale);
                    break;
                case 180:
                    content.AddTemplate(page, -scale, 0, 0, -scale, x + size.Width * scale, y + size.Height * scale);
                    break;
                case 270:
                    content.AddTemplate(page, 0, scale, -scale, 0, x + size.Width * scale, y);
                    break;
                default:
                    content.AddTemplate(page, scale, 0, 0, scale, x, y);
                    break;
            }
        }
    }
}
