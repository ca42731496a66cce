/*
 * Turns an auditory's scan statistics into report lines. A subclass fills CheckList in
 * BuildCheckList, pairing each code with Forbidden or Warning, and returns itself. BuildReport
 * then walks that list and yields one item for each code whose condition holds against
 * Auditory.Statistic. Auditory and BlankSetType must be set before the report is enumerated. A
 * Forbidden state appends an "export forbidden" suffix to the message.
 */
using System;
using System.Collections.Generic;
using Evvetia.Extension;
using Scanner.Engine.Services;
using Scheduler.Core.Enums;
using BlankSetType = Scheduler.Core.Enums.BlankSetType;

namespace Scanner.Engine.Core
{
    public abstract class Notifications
    {
        /// <summary>
        /// Only codes present here are evaluated; a code's value decides both the item State and
        /// whether the suffix is added.
        /// </summary>
        protected Dictionary<NotificationCode, NotificationState> CheckList { get; set; }

        /// <summary>
        /// Returns this, so a caller can create a subclass, build its list and call BuildReport in
        /// one expression.
        /// </summary>
        public abstract Notifications BuildCheckList();

        /// <summary>
        /// Selects which statement form description is named in the Code2 and Code11 messages.
        /// </summary>
        public BlankSetType BlankSetType { get; set; }
        /// <summary>
        /// Source of every count tested in BuildReport; it must be non-null before the report is
        /// enumerated.
        /// </summary>
        public Dto.Auditory Auditory { get; set; }

        /// <summary>
        /// Message templates are virtual, so a subclass can change the wording; {0} receives the
        /// count or form name for that code.
        /// </summary>
        protected virtual string C0 => "Найдены пустые изображения: {0}шт.";
        protected virtual string C1 => "Код 1. Обнаружены неполные работы: {0}шт.";
        protected virtual string C2 => "Код 2. Не найдена ведомость {0}.";
        protected virtual string C3 => "Код 3. Найдены неизвестные изображения: {0}шт.";
        protected virtual string C4 => "Код 4. Найдены дубли бланков: {0}шт.";
        protected virtual string C8 => "Код 8. Найдены бланки другого предмета: {0}шт.";
        protected virtual string C9 => "Код 9. Найдены бланки в штабе ППЭ: {0}шт";
        /// <summary>
        /// Its {0} receives the comma-joined list of incomplete forms built in the Code11 branch,
        /// not a single number.
        /// </summary>
        protected virtual string C11 => "Код 11. Найдены не все страницы многостраничных форм {0}";
        protected virtual string C12 => "Код 12. Отсутствуют обязательные формы ППЭ: {0}";
        protected virtual string C13 => "Код 13. Обнаружены некачественные изображения: {0}шт.";
        protected virtual string C14 => "Код 14. Количество отсканированных бланков не соответствует форме ППЭ 11: {0}шт.";
        protected virtual string C15 => "Код 15. Количество некачественных изображений, у которых не указан комментарий: {0}шт.";
        /// <summary>
        /// C16 and C19 have no placeholder and are appended without string.Format.
        /// </summary>
        protected virtual string C16 => "Код 16. Несоответствие количества отсканированных работ и количества распределенных участников.";
        protected virtual string C19 =>  "Код 19. Не все успешно напечатанные комплекты были отсканированы.";
        protected virtual string C20 => "Код 20. Найдены бланки, напечатанные на другой станции: {0}шт.";
        protected virtual string C25 => "Код 25. Нарушен порядок следования БО2: {0}шт.";
        protected virtual string C28 => "Код 28. Найдены формы штаба ППЭ: {0}шт.";
        protected virtual string C30 => "Код 30. Нарушена геометрия бланка/формы: {0}шт.";

        /// <summary>
        /// The dictionary starts empty and subclasses fill it with Add, which throws on a duplicate
        /// key, so BuildCheckList should run once per instance.
        /// </summary>
        protected Notifications()
        {
            CheckList = new Dictionary<NotificationCode, NotificationState>();
        }

        /// <summary>
        /// A lazy iterator: nothing is evaluated until the result is enumerated, and each
        /// enumeration re-reads Auditory, so it reflects the statistics at that moment.
        /// </summary>
        public virtual IEnumerable<NotificationItem> BuildReport()
        {
            foreach (var item in CheckList)
            {
                // A code in CheckList with no case here, such as Code10, yields nothing.
                switch (item.Key)
                {
                    case NotificationCode.Code0:
                        // Example: Empty = 3 with state Forbidden produces "Найдены пустые
                        // изображения: 3шт. (Экспорт запрещен)".
                        if (Auditory.Statistic.Empty > 0)
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C0, Auditory.Statistic.Empty) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code1:
                        if (Auditory.Statistic.NotFullWorks > 0)
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C1, Auditory.Statistic.NotFullWorks) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code2:
                        // Unlike the count checks, this code fires when the statement count is
                        // zero.
                        if (Auditory.Statistic.Vedomost == 0)
                        {
                            // The form named is Pno10Vedomost for Gve10, Pno11Vedomost for Gve11,
                            // and PnoVedomost for any other set type; its description is joined
                            // with ", ".
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C2, BlankSetType == BlankSetType.Gve10 ? Evvetia.Common.Infrastructure.Enums.FormStationCodes.Pno10Vedomost.GetDescription(", ") :
                                            BlankSetType == BlankSetType.Gve11 ? Evvetia.Common.Infrastructure.Enums.FormStationCodes.Pno11Vedomost.GetDescription(", ") : Evvetia.Common.Infrastructure.Enums.FormStationCodes.PnoVedomost.GetDescription(", ")) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code3:
                        if (Auditory.Statistic.Unknown > 0)
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C3, Auditory.Statistic.Unknown) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code4:
                        if (Auditory.Statistic.Dubli > 0)
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C4, Auditory.Statistic.Dubli) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code8:
                        if (Auditory.Statistic.OtherSubject > 0)
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C8, Auditory.Statistic.OtherSubject) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code9:
                        if (Auditory.Statistic.Blanks > 0)
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C9, Auditory.Statistic.Blanks) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code11:
                        // Either counter being positive triggers the code; the message lists only
                        // the counters that are positive.
                        if (Auditory.Statistic.NotFullMash > 0 || Auditory.Statistic.NotFullVedomost > 0)
                        {
                            // Uses the same statement form selection by BlankSetType as Code2.
                            var formCode = BlankSetType == BlankSetType.Gve10 ? Evvetia.Common.Infrastructure.Enums.FormStationCodes.Pno10Vedomost : BlankSetType == BlankSetType.Gve11 ? Evvetia.Common.Infrastructure.Enums.FormStationCodes.Pno11Vedomost : Evvetia.Common.Infrastructure.Enums.FormStationCodes.PnoVedomost;
                            // Example: NotFullMash = 2 and NotFullVedomost = 0 give a single
                            // entry, "<Mash18A description>: 2шт.", so the message has no joining
                            // comma.
                            var list = new List<string>();
                            if (Auditory.Statistic.NotFullMash > 0)
                            {
                                list.Add($"{Evvetia.Common.Infrastructure.Enums.FormStationCodes.Mash18A.GetDescription(", ")}: {Auditory.Statistic.NotFullMash}шт.");
                            }

                            if (Auditory.Statistic.NotFullVedomost > 0)
                            {
                                list.Add($"{formCode.GetDescription(", ")}: {Auditory.Statistic.NotFullVedomost}шт.");
                            }

                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C11, string.Join(", ", list)) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                    break;


                case NotificationCode.Code12:
                        // This check tests a text value, not a count: null or empty means no
                        // mandatory form is missing, and otherwise the text itself is inserted
                        // into the message.
                        if (!string.IsNullOrEmpty(Auditory.Statistic.MissingMandatoryForms))
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C12, Auditory.Statistic.MissingMandatoryForms) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }

                        break;

                    case NotificationCode.Code13:
                        if (Auditory.Statistic.BadFormat > 0)
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C13, Auditory.Statistic.BadFormat) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code14:
                        // Whether the count is wrong is decided by Auditory.HasIncorrectBlanks;
                        // this branch only computes the size of the gap.
                        if (Auditory.HasIncorrectBlanks)
                        {
                            // Abs makes a shortfall and a surplus look the same: expected 30 with
                            // 27 scanned gives 3, and with 33 scanned also gives 3.
                            var val = Math.Abs(Auditory.ExpectedBlanksCount - Auditory.Statistic.TotalBlanksCount);
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C14, val) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code15:
                        // Applies only while the global ScanService.StationMode is Kind4; in any
                        // other mode Code15 is never reported.
                        if (ScanService.StationMode == Enums.StationMode.Kind4 && Auditory.Statistic.BadFormatWithoutComment > 0)
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C15, Auditory.Statistic.BadFormatWithoutComment) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code16:
                        // Skipped when ParticipantCount is 0. Example: 25 participants, 2 absent
                        // and 22 full works give 24, which is not 25, so the item is reported.
                        if (Auditory.ParticipantCount > 0 && Auditory.ParticipantCount != Auditory.Absence + Auditory.Statistic.FullWorks)
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = C16 + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code19:
                        // A null Printed skips the check. Example: Printed = 20 and FullWorks = 18
                        // reports the code; 18 and 18 does not.
                        if (Auditory.Printed.HasValue && Auditory.Printed > Auditory.Statistic.FullWorks)
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = C19 + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code20:
                        // Counts scanned blanks attributed to another station.
                        if (Auditory.Statistic.OtherStation > 0)
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C20, Auditory.Statistic.OtherStation) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code25:
                        if (Auditory.Statistic.WrongSequence > 0)
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C25, Auditory.Statistic.WrongSequence) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code28:
                        // Counts staff forms found among the auditory's scans.
                        if (Auditory.Statistic.StaffForms > 0)
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C28, Auditory.Statistic.StaffForms) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;

                    case NotificationCode.Code30:
                        // Counts scans whose blank or form geometry was flagged as wrong.
                        if (Auditory.Statistic.WrongGeometry > 0)
                        {
                            yield return new NotificationItem
                            {
                                Code = item.Key,
                                State = item.Value,
                                Message = string.Format(C30, Auditory.Statistic.WrongGeometry) + (item.Value == NotificationState.Forrbidden ? " (Экспорт запрещен)" : string.Empty)
                            };
                        }
                        break;


                }
            }
        }

    }
}
