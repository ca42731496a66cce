/*
 * Pairs a display color with text describing available space.
 */
using System.Drawing;

namespace Evvetia.Print.Client.Core.Wizard
{
    public class AvalibleSpace
    {
        public Color Color;
        public string Text;
    }
}
