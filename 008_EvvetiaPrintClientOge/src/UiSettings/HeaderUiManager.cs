/*
 * Header settings: the tech support phone is hidden, the background uses fixed RGB values and the
 * text is beige.
 */
using Evvetia.Print.Client.Core.Core.Common;
using System.Drawing;

namespace Evvetia.Print.Client.Oge.UiSettings
{
    internal class HeaderUiManager : IHeaderUiManager
    {
        public bool ShowTechSupportPhone => false;
        public Color HeaderBackground => Color.FromArgb(84, 153, 188);
        public Color ForeColor => Color.Beige;
    }
}
