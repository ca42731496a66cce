using Evvetia.Common.Infrastructure.Enums;
using Prism.Services.Dialogs;
using Scanner.Engine.Dto;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Сервис выгрузки результатов сканирования
    /// </summary>
    public interface IExportService
    {
        /// <summary>
        /// Blank types this service is set up to export; the setter lets callers narrow or widen
        /// the set before building packages.
        /// </summary>
        BlankBarcodeType AvaliableBlankTypes { get; set; }

        /// <summary>
        /// Создать файл (библиотеку) загрузки
        /// </summary>
        Task CreateCommonFileForExport(ExportParams exportParams);

        /// <summary>
        /// Получить имя файла архива тестового сканирования
        /// </summary>
        /// <param name="station"></param>
        /// <param name="exam"></param>
        /// <param name="auditoryCount"></param>
        /// <param name="worksCount"></param>
        /// <returns></returns>
        string TestPackageFileName(Station station, ExamView exam, int auditoryCount, int worksCount);

        /// <summary>
        /// Сохранение выгруженного пакета файлов для загрузки тестового сканирования
        /// </summary>
        string SaveTestScanPackage(string fn, Station station, ExamView exam, List<Scan> scans);
        /// <summary>
        /// Экспорт файла результатов
        /// </summary>
        string ExportResultFile(int regio, int station, DateTime examDate);

        /// <summary>
        /// Отобразить сводку по этапу сканирования
        /// </summary>
        bool ShowSummary(DialogParameters dlgParam);

        /// <summary>
        /// Удаление старых файлов выгрузки
        /// </summary>
        Task DeleteOldFiles(IEnumerable<string> oldFiles);
    }
}
