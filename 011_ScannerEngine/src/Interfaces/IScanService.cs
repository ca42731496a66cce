using Evvetia.Common.Infrastructure.Enums;
using Scanner.Engine.Dto;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using Scanner.Engine.Enums;
using Image = Scanner.Engine.Dto.Image;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Сервис работы со сканированиями
    /// </summary>
    public interface IScanService
    {
        /// <summary>
        /// Selects which device implementation later calls go through.
        /// </summary>
        void SetProviderType(ScanProviderType providerType);

        /// <summary>
        /// Повернуть изображение на сервере налево
        /// </summary>
        /// <param name="arg">Параметры поворота изображения</param>
        /// <returns></returns>
        Task<ImageRotationResult> RotateImageLeftAsync(ImageRotationArg arg);
        /// <summary>
        /// Right-hand counterpart of RotateImageLeftAsync, taking the same argument.
        /// </summary>
        Task<ImageRotationResult> RotateImageRightAsync(ImageRotationArg arg);

        /// <summary>
        /// Rotates by an explicit angle instead of a fixed left or right turn.
        /// </summary>
        Task<ImageRotationResult> RotateImageAsync(Guid imageId, int angle);
        /// <summary>
        /// Удаление выбранных бланков и их файлов
        /// </summary>
        /// <param name="station">Текущая станция</param>
        /// <param name="exam">Текущий экзамен</param>
        /// <param name="auditory">Текущая аудитория</param>
        /// <param name="collection">Выбранные для удаления бланки</param>
        Task<Auditory> DeleteAsync(Station station, ExamView exam, Auditory auditory, IEnumerable<Guid> collection);

        /// <summary>
        /// Single-scan form of the batch delete; it also returns the refreshed auditory.
        /// </summary>
        Task<Auditory> DeleteAsync(Station station, ExamView exam, Auditory auditory, Guid scanId);

        /// <summary>
        /// Получить файл сканирования
        /// </summary>
        /// <param name="imageId">Id сканирования</param>
        /// <returns>Файл сканирования</returns>
        Task<Image> GetImageAsync(Guid imageId);

        /// <summary>
        /// Synchronous read of the stored image bytes for the scan.
        /// </summary>
        byte[] GetImageData(Guid imageId);

        /// <summary>
        /// Сохраняет в БД одно сканирование
        /// </summary>
        /// <param name="scan">Сканирование</param>
        Task SaveScanAsync(Scan scan);

        /// <summary>
        /// Изменить сканер для экзамена
        /// </summary>
        /// <param name="examId"></param>
        /// <param name="scannerName"></param>
        void ChangeScanner(Guid examId, string scannerName);
        /// <summary>
        /// Получить сканер для экзамена
        /// </summary>
        /// <param name="examId"></param>
        /// <returns></returns>
        string GetScanner(Guid examId);

        /// <summary>
        /// Получить все сканирования аудитории
        /// </summary>
        /// <param name="auditoryId">Id аудитории</param>
        /// <param name="withDeleted">Вернуть с удаленными сканированиями</param>
        /// <returns>Сканирования</returns>
        Task<List<Scan>> GetAuditoryScansAsync(Guid auditoryId, bool withDeleted = false);

        /// <summary>
        /// Получить упорядочиваемые поля сканирований аудитории
        /// </summary>
        /// <param name="auditoryId">Id аудитории</param>
        /// <returns>Сканирования</returns>
        Task<List<IOrderable>> GetScansMetadataAsync(Guid auditoryId);

        /// <summary>
        /// Writes back the ordering fields of the given scans and returns the auditory with its
        /// data refreshed.
        /// </summary>
        Task<Auditory> UpdateScansAsync<T>(Station station, ExamView exam, Auditory auditory,
            List<T> scanCollection) where T : IOrderable;

        /// <summary>
        /// Recounts auditory figures after blanks change.
        /// </summary>
        Task<Auditory> UpdateStatisticAsync(Station station, Auditory auditory, Subject subject);

        /// <summary>
        /// Records one scanning session of an exam.
        /// </summary>
        Task AddScanSessionAsync(ScanSession scanSession);
        /// <summary>
        /// All sessions of an exam; the overload below narrows them to one auditory code.
        /// </summary>
        Task<List<ScanSession>> GetScanSessionsAsync(Guid examId);

        /// <summary>
        /// Получить все сессии экзамена для аудитории
        /// </summary>
        /// <param name="examId"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        Task<List<ScanSession>> GetScanSessionsAsync(Guid examId, int code);
        /// <summary>
        /// Moves forms to the staff set; the bool reports whether anything was moved.
        /// </summary>
        Task<bool> MoveFormsToStaffAsync(Station station, ExamView exam, Auditory auditory);
        /// <summary>
        /// Statistics are recalculated after ordering unless the flag is false.
        /// </summary>
        Task<Auditory> OrderScansAsync(Station station, ExamView exam, Guid auditoryId, bool withUpdataStatistic = true);
        /// <summary>
        /// Retypes the selected scans and returns the recalculated auditory.
        /// </summary>
        Task<Auditory> ChangeBlankTypeAsync(Station station, Auditory auditory, Subject subject, List<Guid> collection, BlankBarcodeType blankType);
        /// <summary>
        /// Selected scans are reassigned to the given subject.
        /// </summary>
        Task SetCurrentSubjectAsync(Station station, Auditory auditory, Subject subject, List<Guid> collection);
        /// <summary>
        /// One comment is applied to every selected scan.
        /// </summary>
        Task SetCommentAsync(Station station, Auditory auditory, Subject subject, List<Guid> collection, string comment);
        /// <summary>
        /// Deleted scans are found by auditory code and barcode, so a removed blank can be looked
        /// up again.
        /// </summary>
        Task<List<Scan>> GetDeletedScansAsync(Guid examId, int auditoryCode, string barcode);
        /// <summary>
        /// Grows the preview size, capped at maxSize.
        /// </summary>
        Size ZoomIn(Size currentPreviewSize, Size maxSize);
        /// <summary>
        /// Shrinks the preview size, floored at minSize.
        /// </summary>
        Size ZoomOut(Size currentPreviewSize, Size minSize);
        /// <summary>
        /// Scan and type names depend on the subject, so the subject must be passed.
        /// </summary>
        string GetScanName(Scan scan, Subject subject);
        string GetBlankTypeName(BlankBarcodeType type, Subject subject);

        /// <summary>
        /// Loads one scan by its id.
        /// </summary>
        Task<Scan> GetScanAsync(Guid scanId);

        /// <summary>
        /// Имеются ли сканы у экзамена?
        /// </summary>
        /// <param name="exam"></param>
        /// <returns></returns>
        bool HasScans(ExamView exam);
        /// <summary>
        /// Checks links between neighbouring blanks and returns the list with the not-found flags
        /// set.
        /// </summary>
        List<T> CheckLinks<T>(List<T> scans, Subject subject) where T : IOrderable;
    }
}
