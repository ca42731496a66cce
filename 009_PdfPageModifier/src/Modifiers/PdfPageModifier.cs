/*
 * Generic base for page modifiers. It keeps a param object of type T, given at construction, which
 * subclasses read in Modify. It also offers helpers that build per-character text entries, barcode
 * descriptors and the copy-number label.
 */
using System.Collections.Generic;
using Evvetia.Print.PdfHelper;

namespace PdfPageModifier.Modifiers
{
    public abstract class PdfPageModifier<T>
    {
        public T PageParam { get; set; }

        protected PdfPageModifier(T param)
        {
            PageParam = param;
        }

        /// <summary>
        /// Emits one TextToPdf per character, advancing x by 15.6 so each digit falls in its own
        /// cell; "07" at 146 gives entries at 146 and 161.6. An empty message yields an empty list.
        /// </summary>
        protected IEnumerable<TextToPdf> WriteStringToPdf(float fontSize, string message, float startXpos, float yPos,
            int pageNember = 1)
        {
            var list = new List<TextToPdf>();


            foreach (var c in message)
            {
                list.Add(new TextToPdf
                {
                    FontSize = fontSize,
                    Message = c.ToString(),
                    XPos = startXpos,
                    YPos = yPos,
                    PageNumbers = pageNember
                });
                startXpos += 15.6f;
            }

            return list;
        }

        /// <summary>
        /// Only builds a descriptor; nothing is drawn until the list reaches
        /// PdfHelper.AddBarCodeTOPdf.
        /// </summary>
        protected BarcodeToPdf WriteBarcodesToPdf(string code, float x, float y,
            bool withoutDigit = false, int barCodeRotation = 0, float width = 150, float height = 30, int pageNumbers = 1)
        {
            return new BarcodeToPdf
            {
                PageNumbers = pageNumbers,
                WithoutDigit = withoutDigit,
                BarCodeRotation = barCodeRotation,
                Width = width,
                Height = height,
                Code = code,
                XPos = x,
                YPos = y
            };
        }

        protected byte[] AddExemplarNumberToPdf(byte[] pdf, int exemplarNumber)
        {
            return PdfHelper.AddTextToPdf(pdf, $"Экземпляр №{exemplarNumber}", 16);
        }

        public abstract byte[] Modify(byte[] pdf);
    }
}
