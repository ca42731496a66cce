using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Scanner.Engine.Dto;
using Scanner.Engine.Enums;
using Scanner.Engine.Services;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Управление процессом сканирования
    /// </summary>
    public interface IScanManager : IDisposable
    {
        /// <summary>
        /// Событие - все бланки аудитории отсканированы
        /// </summary>
        event EventHandler OnScanningCompleted;

        /// <summary>
        /// Событие - формируется пакет результатов сканирования
        /// </summary>
        event EventHandler<ScanCompletedEventArgs> OnScanProcessCompleted;

        /// <summary>
        /// Тип сканирующего устройства - эмулятор, сканер Atiz, сканер Kodak
        /// </summary>
        ScanProviderType ProviderType { get; }

        /// <summary>
        /// Path of the log kept by the scanning API.
        /// </summary>
        string ScanApiLogPath { get; }

        /// <summary>
        /// Settable so a cancelled run can report why it stopped.
        /// </summary>
        string CancelationReason { get; set; }

        /// <summary>
        /// Получить профайл для сканера
        /// </summary>
        /// <param name="scannerName"></param>
        /// <returns></returns>
        string GetScannerProfileName(string scannerName, ExamView exam, Auditory auditory = null);

        /// <summary>
        /// Full name of the scanning API in use, for display and logs.
        /// </summary>
        string GetScanApiFullName();

        /// <summary>
        /// Scanner names usable as scannerName in CheckReadyForScan and StartScan.
        /// </summary>
        List<string> GetScanners();

        /// <summary>
        /// Call before StartScan to confirm that the named scanner and profile are available.
        /// </summary>
        void CheckReadyForScan(string scannerName, string profileName);

        /// <summary>
        /// Result arrives through OnScanningCompleted and OnScanProcessCompleted rather than a
        /// return value.
        /// </summary>
        void StartScan(object sender, ExamView exam, Auditory auditory,
            string scannerName, string scannerProfile);

        /// <summary>
        /// Тестовое сканирование
        /// </summary>
        /// <param name="station"></param>
        /// <param name="exam"></param>
        /// <param name="auditory"></param>
        /// <param name="scanner"></param>
        /// <param name="profile"></param>
        /// <param name="useStaffCalibrationSheet"></param>
        void StartTestScan(Station station, ExamView exam, Auditory auditory, string scanner, string profile, bool useStaffCalibrationSheet);
        /// <summary>
        /// Returns the auditory with its scans reordered; verification runs unless withVerification
        /// is false.
        /// </summary>
        Task<Auditory> Sort(Station station, ExamView exam, Auditory auditory, bool withVerification = true);
        /// <summary>
        /// Must run before scanners are listed or scanning starts.
        /// </summary>
        void InitializeScanApi();
    }
}
