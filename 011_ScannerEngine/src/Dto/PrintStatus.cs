using System.ComponentModel;

namespace Scanner.Engine.Dto
{
    /// <summary>
    /// Результат контрольной печати
    /// </summary>
    public enum PrintStatus
    {
        /// <summary>
        /// Не указан
        /// </summary>
        [Description("Не подтверждено")]
        NotConfirmed,
        
        /// <summary>
        /// Успешная печать
        /// </summary>
        [Description("Успешно напечатано")]
        Success,

        /// <summary>
        /// Брак печати
        /// </summary>
        [Description("Забраковано")]
        Reject
    }
}
