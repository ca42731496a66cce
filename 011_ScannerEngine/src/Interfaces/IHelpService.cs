using Scanner.Engine.Dto;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Сервис отображения инструкций
    /// </summary>
    public interface IHelpService
    {
        /// <summary>
        /// Полчить текст инструкции
        /// </summary>
        string GetHelp(Subject subject, bool isStaff);
    }
}
