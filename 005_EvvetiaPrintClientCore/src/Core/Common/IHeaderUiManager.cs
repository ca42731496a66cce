/*
 * Header background and fore colors, and whether the tech support phone shows.
 */
using System.Drawing;

namespace Evvetia.Print.Client.Core.Core.Common
{
	public interface IHeaderUiManager
    {
        bool ShowTechSupportPhone { get; }

		Color HeaderBackground { get; }

		Color ForeColor { get; }
	}
}
