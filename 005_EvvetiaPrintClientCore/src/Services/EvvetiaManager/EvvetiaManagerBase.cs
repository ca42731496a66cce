/*
 * Gives exam managers a helper that lays a string out one character per TextToPdf entry, stepping
 * right by a fixed distance.
 */
using System.Collections.Generic;
using Evvetia.Print.PdfHelper;

namespace Evvetia.Print.Client.Core.Services.EvvetiaManager
{
    public class EvvetiaManagerBase
    {
        /// <summary>
        /// Each character keeps the font size, y position and page number; x starts at startXpos
        /// and grows by 15.6 per character, so "AB" from 100 places A at 100 and B at 115.6.
        /// </summary>
        protected IEnumerable<TextToPdf> WriteStringToPdf(float fontSize, string message, float startXpos,
            float yPos, int pageNember = 1)
        {
            var result = new List<TextToPdf>();
            const float stride = 15.6f;
            foreach (var c in message)
            {
                result.Add(new TextToPdf()
                {
                    FontSize = fontSize,
                    Message = c.ToString(),
                    XPos = startXpos,
                    YPos = yPos,
                    PageNumbers = pageNember
                });
                startXpos += stride;
            }

            return result;
        }
    }
}
