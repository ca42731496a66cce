/*
 * Stages of an exam; each has a Description used as display text, except None.
 */
using System.ComponentModel;

namespace Scanner.Engine.Core
{
    /// <summary>
    /// Состояние экзамена
    /// </summary>
    public enum ExamState
    {
        /// <summary>
        /// None is 0, the enum default, and has no Description.
        /// </summary>
        None,

        [Description("Информация об экзамене")]
        ExamInfo,
        
        [Description("Техподготовка")]
        Tech,
        
        [Description("Загрузка ключа и журналов")]
        LoadKeyAndJournal,
        
        [Description("Обработка")]
        Progress,
        
        [Description("Экспорт данных")]
        Export,
        
        [Description("Формирование протокола")]
        PrintProtocol,
        
        [Description("Закрыт")]
        Close
    }
}
