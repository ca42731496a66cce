/*
 * Counts and filters scanned blanks against a subject's blank requirements. The generic methods
 * accept any IFilterable type, so the same checks run on any record that carries the blank type,
 * subtype, subject code and link flags.
 */
using Evvetia.Common.Infrastructure.Enums;
using Scanner.Engine.Core;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;
using System.Collections.Generic;

namespace Scanner.Engine.Interfaces
{
    public interface IStatisticService
    {
        bool IgnoreNotifications { get; }
        bool CanBeOtherSubject { get; }
        int GetWorksCount<T>(List<T> scans, Statistic statisticType, Subject subject,
            bool isStaff = false) where T : IFilterable;
        List<T> Calculate<T>(List<T> scans, Statistic statisticType, Subject subject,
            bool isStaff = false) where T : IFilterable;

        /// <summary>
        /// Найти бланки с незавершенным комплектом
        /// </summary>
        /// <param name="scans"></param>
        /// <returns></returns>
        List<T> GetNotFullMash<T>(IEnumerable<T> scans) where T : IFilterable;

        /// <summary>
        /// When blankSubType is omitted, it takes the zero value of FormStationCodes.
        /// </summary>
        IEnumerable<T> GetNotFullSet<T>(IEnumerable<T> scans, BlankBarcodeType blankType, FormStationCodes blankSubType = default(FormStationCodes)) where T : IFilterable;

        /// <summary>
        /// Получить незаполненные бланки в аудитории
        /// </summary>
        /// <param name="scans"></param>
        /// <param name="subject"></param>
        /// <param name="isStaff"></param>
        /// <returns></returns>
        string GetMissingMandatoryForms<T>(List<T> scans, Subject subject, bool isStaff, bool scanInAuditory) where T : IFilterable;
        /// <summary>
        /// Returns a list of blank types, while GetAllowedBlankTypes returns a single
        /// BlankBarcodeType, the same type as IExportService.AvaliableBlankTypes.
        /// </summary>
        List<BlankType> GetMandatoryBlankTypes(Subject subject);
        BlankBarcodeType GetAllowedBlankTypes(Subject subject);

        /// <summary>
        /// Unlike the list-based methods, this check takes a whole Auditory.
        /// </summary>
        bool IsFullSet(Auditory auditory);

        FormStationCodes GetVedType(Subject subject);
    }
}
