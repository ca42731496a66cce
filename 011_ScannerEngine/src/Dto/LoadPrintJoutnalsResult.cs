using System.Collections.Generic;
using Evvetia.ValidationMessage.Enums;

namespace Scanner.Engine.Dto
{
    /// <summary>
    /// ExceptKeyAuditories starts as an empty list, so callers can add to it without a null check.
    /// NotUsedPrintStation is not set here and may be null.
    /// </summary>
    public class LoadPrintJoutnalsResult
    {
        public LoadPrintJoutnalsResult()
        {
            ExceptKeyAuditories =  new List<int>();
        }
        
        /// <summary>
        /// Общий результат загрузки
        /// И отображается на мастере загрузки
        /// </summary>
        public CheckRuleResult Result { get; set; }

        /// <summary>
        /// Кол-во файлов с печатью в папке
        /// </summary>
        public int TotalFiles { get; set; }
        
        /// <summary>
        /// Загружено удачно файлов
        /// </summary>
        public int LoadedFiles { get; set; }

        /// <summary>
        /// С неверным форматом файла. Если такие обнаружены, то загрузка отменяется
        /// </summary>
        public bool HasWrongFormat { get; set; }

        /// <summary>
        /// Дубликаты аудиторий. Если такие обнаружены, то загрузка отменяется
        /// </summary>
        public bool HasDuplicates { get; set; }

        /// <summary>
        /// Аудитории не относятся к этому экзамену. Если такие обнаружены, то загрузка отменяется
        /// </summary>
        public bool HasWrongExam { get; set; }
        
        /// <summary>
        /// Аудитории, которых нет в ключе
        /// </summary>
        public List<int> ExceptKeyAuditories { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays null until it is assigned.
        /// </summary>
        public List<string> NotUsedPrintStation { get; set; }
    }
}
