/*
 * Check codes that can appear in a notification report.
 */
namespace Scanner.Engine.Core
{
    /// <summary>
    /// Коды предупреждений и уведомлений
    /// </summary>
    public enum NotificationCode
    {
        Code0,
        Code1,
        Code2,
        Code3,
        Code4,
        /// <summary>
        /// Numbering has gaps, so each member's value is its position (Code8 is 5), not the number
        /// in its name.
        /// </summary>
        Code8,
        Code9,
        Code10,
        Code11,
        Code12,
        Code13,
        Code14,
        Code15,
        Code16,
        Code19,
        Code20,
        Code25,
        Code28,
        Code30
    }
}
