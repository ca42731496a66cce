using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Evvetia.Print.PdfHelper.Common;
using iTextSharp.text;
using iTextSharp.text.pdf;
using ZXing;
using ZXing.QrCode;
using ErrorCorrectionLevel = iTextSharp.text.pdf.qrcode.ErrorCorrectionLevel;
using Image = iTextSharp.text.Image;
using Rectangle = iTextSharp.text.Rectangle;

namespace Evvetia.Print.PdfHelper
{
    /// <summary>
    /// PDF operations of the print station. Every method takes PDF bytes and returns new PDF bytes. Page
    /// numbers are 1-based; a page number left at 0 means the first page. Coordinates are points in the
    /// page's own (unrotated) space, so stamps placed after RotatePdfPage keep their place on the sheet.
    /// </summary>
    public static class PdfHelper
    {
        /// <summary>
        /// Width of one form cell: the characters of AddTextToBlankPdf are set 15.6 points apart.
        /// </summary>
        private const float CellWidth = 15.6f;

        public static List<byte[]> SplitPdf(byte[] pdf)
        {
            var reader = new PdfReader(pdf);
            var result = new List<byte[]>();
            for (var i = 1; i <= reader.NumberOfPages; i++)
            {
                result.Add(Copy(new[] { reader }, i));
            }
            reader.Close();
            return result;
        }

        public static byte[] MergePdf(this byte[][] docs)
        {
            var readers = Array.ConvertAll(docs, d => new PdfReader(d));
            var result = Copy(readers, 0);
            Array.ForEach(readers, r => r.Close());
            return result;
        }

        public static int PdfPageCount(byte[] pdf)
        {
            var reader = new PdfReader(pdf);
            var count = reader.NumberOfPages;
            reader.Close();
            return count;
        }

        /// <summary>
        /// One empty A4 portrait page. includeQrCode is only ever passed as false; no caller shows what a QR
        /// code on an empty page would carry, so none is drawn.
        /// </summary>
        public static byte[] CreateEmpryDocument(bool includeQrCode)
        {
            using (var stream = new MemoryStream())
            {
                var document = new Document(PageSize.A4);
                var writer = PdfWriter.GetInstance(document, stream);
                document.Open();
                writer.PageEmpty = false;
                document.Close();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Places the test-print picture (a framed light-grey panel that the test-print lines are written on)
        /// on the first page, width by height points with its lower-left corner at (x, y).
        /// </summary>
        public static byte[] Addimg(byte[] pdf, float x, float y, float width, float height)
        {
            return Stamp(pdf, stamper =>
            {
                var image = TestPrintImage();
                image.ScaleAbsolute(width, height);
                image.SetAbsolutePosition(x, y);
                stamper.GetOverContent(1).AddImage(image);
            });
        }

        /// <summary>
        /// Writes each text at its position. pageNemper 0 puts each text on its own PageNumbers page, any
        /// other value puts all of them on that page.
        /// </summary>
        public static byte[] AddTextToPdf(byte[] pdf, List<TextToPdf> texts, Color color, int pageNemper = 0, bool bold = false)
        {
            return Stamp(pdf, stamper =>
            {
                foreach (var text in texts)
                {
                    var page = pageNemper != 0 ? pageNemper : text.PageNumbers;
                    WriteText(stamper.GetOverContent(Math.Max(page, 1)), text.Message, text.FontSize, text.XPos, text.YPos,
                        color, null, 0, bold, Element.ALIGN_LEFT);
                }
            });
        }

        /// <summary>
        /// Writes the text on every page, centred on (x, y) (the labels of variant and check pages: 420 is the
        /// middle of a landscape A4 page). Without a position it goes to the middle of the bottom edge (the
        /// copy label), without a colour it is black.
        /// </summary>
        public static byte[] AddTextToPdf(byte[] pdf, string text, float fontSize, float x = 421, float y = 15,
            Color color = default(Color), int rotation = 0)
        {
            return AddText(pdf, text, fontSize, x, y, color, null, rotation, false, Element.ALIGN_CENTER);
        }

        /// <summary>
        /// Writes the text on every page from point; font null means the station's font, bold its bold face.
        /// </summary>
        public static byte[] AddTextToPdf(byte[] pdf, string text, float fontSize, PointF point, Color color,
            BaseFont font, int rotation, bool bold)
        {
            return AddText(pdf, text, fontSize, point.X, point.Y, color, font, rotation, bold, Element.ALIGN_LEFT);
        }

        private static byte[] AddText(byte[] pdf, string text, float fontSize, float x, float y, Color color,
            BaseFont font, int rotation, bool bold, int alignment)
        {
            return Stamp(pdf, stamper =>
            {
                for (var i = 1; i <= stamper.Reader.NumberOfPages; i++)
                {
                    WriteText(stamper.GetOverContent(i), text, fontSize, x, y, color, font, rotation, bold, alignment);
                }
            });
        }

        /// <summary>
        /// Writes the text into the cells of a blank form on its first page, one character per cell starting
        /// at (x, y).
        /// </summary>
        public static byte[] AddTextToBlankPdf(byte[] pdf, string text, int fontSize, float x, float y, Color color)
        {
            return Stamp(pdf, stamper =>
            {
                foreach (var c in text)
                {
                    WriteText(stamper.GetOverContent(1), c.ToString(), fontSize, x, y, color, null, 0, false, Element.ALIGN_LEFT);
                    x += CellWidth;
                }
            });
        }

        /// <summary>
        /// Draws Code128 barcodes, each scaled to Width by Height and then turned by BarCodeRotation degrees
        /// (counter-clockwise) with the lower-left corner of its box at (XPos, YPos). WithoutDigit leaves out
        /// the human-readable line.
        /// </summary>
        public static byte[] AddBarCodeTOPdf(byte[] pdf, IEnumerable<BarcodeToPdf> barcodes)
        {
            return Stamp(pdf, stamper =>
            {
                foreach (var code in barcodes)
                {
                    var content = stamper.GetOverContent(Math.Max(code.PageNumbers, 1));
                    var barcode = new Barcode128 { Code = code.Code };
                    if (code.WithoutDigit)
                    {
                        barcode.Font = null;
                    }
                    var image = barcode.CreateImageWithBarcode(content, BaseColor.Black, BaseColor.Black);
                    image.ScaleAbsolute(code.Width, code.Height);
                    image.RotationDegrees = code.BarCodeRotation;
                    image.SetAbsolutePosition(code.XPos, code.YPos);
                    content.AddImage(image);
                }
            });
        }

        /// <summary>
        /// Draws the QR code of data on the first page, width by height points from (x, y). qrWidth and
        /// qrHeight are the smallest matrix size asked of the encoder (21 is a version-1 code), level the
        /// error correction (L when null), quietZone the white border in modules.
        /// </summary>
        public static byte[] AddQRCodeTOPdf(string data, byte[] pdf, float x, float y, float width, float height,
            float qrWidth, float qrHeight, ErrorCorrectionLevel level = null, float quietZone = 4)
        {
            var hints = new Dictionary<EncodeHintType, object>
            {
                { EncodeHintType.ERROR_CORRECTION, ToZxingLevel(level) },
                { EncodeHintType.MARGIN, (int)Math.Round(quietZone) }
            };
            var matrix = new QRCodeWriter().encode(data, BarcodeFormat.QR_CODE, (int)qrWidth, (int)qrHeight, hints);

            return Stamp(pdf, stamper =>
            {
                var content = stamper.GetOverContent(1);
                var moduleWidth = width / matrix.Width;
                var moduleHeight = height / matrix.Height;
                content.SetColorFill(BaseColor.Black);
                for (var row = 0; row < matrix.Height; row++)
                {
                    for (var column = 0; column < matrix.Width; column++)
                    {
                        if (matrix[column, row])
                        {
                            content.Rectangle(x + column * moduleWidth, y + height - (row + 1) * moduleHeight,
                                moduleWidth, moduleHeight);
                        }
                    }
                }
                content.Fill();
            });
        }

        /// <summary>
        /// Turns pages clockwise by degrees (a multiple of 90) by setting their /Rotate; all pages when page
        /// is null.
        /// </summary>
        public static byte[] RotatePdfPage(byte[] pdf, int degrees, int? page = null)
        {
            var reader = new PdfReader(pdf);
            for (var i = 1; i <= reader.NumberOfPages; i++)
            {
                if (page == null || page == i)
                {
                    var rotation = ((reader.GetPageRotation(i) + degrees) % 360 + 360) % 360;
                    reader.GetPageN(i).Put(PdfName.Rotate, new PdfNumber(rotation));
                }
            }
            return Stamp(reader, stamper => { });
        }

        private static byte[] Stamp(byte[] pdf, Action<PdfStamper> draw)
        {
            return Stamp(new PdfReader(pdf), draw);
        }

        private static byte[] Stamp(PdfReader reader, Action<PdfStamper> draw)
        {
            using (var stream = new MemoryStream())
            {
                var stamper = new PdfStamper(reader, stream) { RotateContents = false };
                draw(stamper);
                stamper.Close();
                reader.Close();
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Copies the given page of each reader (all pages when page is 0) into a new document.
        /// </summary>
        private static byte[] Copy(PdfReader[] readers, int page)
        {
            using (var stream = new MemoryStream())
            {
                var document = new Document();
                var copy = new PdfCopy(document, stream);
                document.Open();
                foreach (var reader in readers)
                {
                    for (var i = 1; i <= reader.NumberOfPages; i++)
                    {
                        if (page == 0 || page == i)
                        {
                            copy.AddPage(copy.GetImportedPage(reader, i));
                        }
                    }
                }
                document.Close();
                return stream.ToArray();
            }
        }

        private static void WriteText(PdfContentByte content, string text, float fontSize, float x, float y, Color color,
            BaseFont font, int rotation, bool bold, int alignment)
        {
            if (color.IsEmpty)
            {
                color = Color.Black;
            }
            content.BeginText();
            content.SetFontAndSize(font ?? PdfFonts.GetFont(bold), fontSize);
            content.SetColorFill(new BaseColor(color.R, color.G, color.B));
            content.ShowTextAligned(alignment, text, x, y, rotation);
            content.EndText();
        }

        private static ZXing.QrCode.Internal.ErrorCorrectionLevel ToZxingLevel(ErrorCorrectionLevel level)
        {
            switch (level?.ToString())
            {
                case "M":
                    return ZXing.QrCode.Internal.ErrorCorrectionLevel.M;
                case "Q":
                    return ZXing.QrCode.Internal.ErrorCorrectionLevel.Q;
                case "H":
                    return ZXing.QrCode.Internal.ErrorCorrectionLevel.H;
                default:
                    return ZXing.QrCode.Internal.ErrorCorrectionLevel.L;
            }
        }

        /// <summary>
        /// The test-print panel: light grey with a dark-grey frame, one pixel per point of its usual
        /// 157 x 65 size.
        /// </summary>
        private static Image TestPrintImage()
        {
            const int width = 157, height = 65, frame = 2;
            var pixels = new byte[width * height * 3];
            for (var row = 0; row < height; row++)
            {
                for (var column = 0; column < width; column++)
                {
                    var onFrame = row < frame || column < frame || row >= height - frame || column >= width - frame;
                    var value = (byte)(onFrame ? 64 : 235);
                    var index = (row * width + column) * 3;
                    pixels[index] = pixels[index + 1] = pixels[index + 2] = value;
                }
            }
            return Image.GetInstance(width, height, 3, 8, pixels);
        }
    }
}
