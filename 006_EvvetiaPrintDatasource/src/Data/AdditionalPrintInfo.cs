using Evvetia.Extension;
using Evvetia.Print.Datasource.Enum;
using System;

namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// Tracks extra printing for one reason within one exam, identified by ExamGlobalId.
    /// </summary>
    public class AdditionalPrintInfo : GuidEntity
    {
        /// <summary>
        /// Every new instance gets a fresh Guid here, so objects created in code never share an Id.
        /// </summary>
        public AdditionalPrintInfo() => Id = Guid.NewGuid();

        /// <summary>
        /// Идентификатор.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Причина доп.печати
        /// </summary>
       public AdditionalPrintReason Reason { get; set; }

        /// <summary>
        /// Общее количество участников с данной причиной для доп.печати
        /// </summary>
        public int? ParticipantsCount { get; set; }

        /// <summary>
        /// Количество "напечатанных участников"
        /// </summary>
        public int PrintedCount { get; set; }

        /// <summary>
        /// Нужно напечатать участников (доп.печать)
        /// </summary>
        public int NeededToPrintCount
        {
            get
            {
                // No participant count means the target is unknown, so nothing is reported as
                // still to print.
                if (!ParticipantsCount.HasValue)
                    return 0;

                // This can go negative when more were printed than expected. For example, 3
                // participants and 5 printed gives -2, and then Completed stays false.
                return ParticipantsCount.Value - PrintedCount;
            }
        }

        /// <summary>
        /// Если напечатали все КИМы
        /// </summary>
        public bool Completed => ParticipantsCount.HasValue && NeededToPrintCount == 0 && PrintedCount > 0;

        /// <summary>
        /// Глобальный идентификатор экзамена
        /// </summary>
        public int ExamGlobalId { get; set; }

        public override string ToString()
        {
            return $"Причина дополнительной печати: {Reason.GetDescription()}";
        }
    }
}
