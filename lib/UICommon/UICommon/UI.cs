/*
 * Maps each check result to the colour its text is drawn in. Three groups of results that mean the
 * same outcome share green, dark orange or red.
 */
using System.Drawing;
using Evvetia.ValidationMessage.Enums;

namespace UICommon
{
    /// <summary>
    /// Look of check results in the common controls.
    /// </summary>
    public static class UI
    {
        public static Color ResultColor(CheckRuleResult result)
        {
            switch (result)
            {
                case CheckRuleResult.Good:
                case CheckRuleResult.Success:
                case CheckRuleResult.Green:
                    return Color.Green;
                case CheckRuleResult.Warning:
                case CheckRuleResult.Yellow:
                    return Color.DarkOrange;
                case CheckRuleResult.Error:
                case CheckRuleResult.Failed:
                case CheckRuleResult.Red:
                    return Color.Red;
                // Any other value, including one added to the enum later, is drawn in black.
                default:
                    return Color.Black;
            }
        }
    }
}
