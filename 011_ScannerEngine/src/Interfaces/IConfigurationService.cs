using Evvetia.Common.Configurations;
using Scanner.Engine.Enums;
using Scheduler.Core.Enums;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Read-only station settings; ScanInAuditory takes a region code because the value differs per
    /// region.
    /// </summary>
    public interface IConfigurationService
    {
        /// <summary>
        /// Тип станции
        /// </summary>
        App Application { get; }
        /// <summary>
        /// Должно ли в данном регионе сканирование осуществляться в аудитории
        /// </summary>
        bool ScanInAuditory(int region);
        /// <summary>
        /// Тип экзамена
        /// </summary>
        ExamType ExamType { get; }
        /// <summary>
        /// Шифровать ли форматы
        /// </summary>
        EncryptionType EncryptionType { get; }
        /// <summary>
        /// Только предметы устной формы
        /// </summary>
        bool VoiceSubjectOnly { get; }
        /// <summary>
        /// Возможность корректировки данных
        /// </summary>
        bool RevisionAllowed { get; }
        /// <summary>
        /// Возможность использования ключа
        /// </summary>
        bool UseKey { get; }
        /// <summary>
        /// Использовать принтер для печати журналов в АР
        /// </summary>
        bool UsePrintJournals { get; }
    }
}
