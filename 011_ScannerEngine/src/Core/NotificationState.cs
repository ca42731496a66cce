namespace Scanner.Engine.Core
{
    /// <summary>
    /// Состояние результата контрольной проверки
    /// </summary>
    public enum NotificationState
    {
        /// <summary>
        /// Запрет
        /// </summary>
        Forrbidden,

        /// <summary>
        /// Предупреждение
        /// </summary>
        Warning
    }
}
