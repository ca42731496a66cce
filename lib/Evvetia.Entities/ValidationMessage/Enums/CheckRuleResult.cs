namespace Evvetia.ValidationMessage.Enums
{
    /// <summary>
    /// Result of a check; Undefined (0) means no result yet.
    /// </summary>
    public enum CheckRuleResult
    {
        Undefined = 0,
        Good,
        Success,
        Info,
        Warning,
        Error,
        Failed,
        Red,
        Yellow,
        Green,
        // A bad test-scan node is one marked red.
        Bad = Red
    }
}
