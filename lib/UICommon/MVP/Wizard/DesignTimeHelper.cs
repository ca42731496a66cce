using System.ComponentModel;

namespace Evvetia.Common.MVP.Wizard
{
    /// <summary>
    /// Tells controls whether the Windows Forms designer hosts them. True while the designer
    /// creates the components; the programs set it to false at start.
    /// </summary>
    public static class DesignTimeHelper
    {
        public static bool IsInDesignMode { get; set; } = LicenseManager.UsageMode == LicenseUsageMode.Designtime;
    }
}
