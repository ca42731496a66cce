namespace Scheduler.Core.Enums
{
    /// <summary>
    /// Kind of subject: a foreign language with an oral (listening) part is <see cref="LanguageCodeMei"/>.
    /// </summary>
    public enum SubjectType
    {
        Common = 0,
        LanguageCodeMei = 1
    }
}
