using System;
using System.IO;
using iTextSharp.text.pdf;

namespace Evvetia.Print.PdfHelper.Common
{
    /// <summary>
    /// The station's font, embedded in every PDF: Arial from the Windows font folder, or DejaVu Sans
    /// (Debian package fonts-dejavu-core) where there is no Arial. Both carry Cyrillic; text is encoded in
    /// Windows-1251.
    /// </summary>
    public static class PdfFonts
    {
        private static BaseFont _font;
        private static BaseFont _boldFont;

        public static BaseFont GetFont(bool bold)
        {
            if (bold)
            {
                return _boldFont ?? (_boldFont = CreateFont("arialbd.ttf", "DejaVuSans-Bold.ttf"));
            }
            return _font ?? (_font = CreateFont("arial.ttf", "DejaVuSans.ttf"));
        }

        private static BaseFont CreateFont(string windowsFont, string dejaVuFont)
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), windowsFont);
            if (!File.Exists(path))
            {
                path = Path.Combine("/usr/share/fonts/truetype/dejavu", dejaVuFont);
            }
            return BaseFont.CreateFont(path, "Cp1251", BaseFont.EMBEDDED);
        }
    }
}
