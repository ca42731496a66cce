using System.Threading.Tasks;
using System;
using Scanner.Engine.Dto;
using System.Security.Cryptography.X509Certificates;

namespace Scanner.Engine.Interfaces
{
    using System;
    using System.Threading.Tasks;
    using Dto;

    /// <summary>
    /// Each setter or reset saves the change and returns the updated list for the exam.
    /// </summary>
    public interface ICheckRequirementsService
    {
        /// <summary>
        /// Загрузка всех контрольных действий для экзамена
        /// </summary>
        /// <param name="examId"></param>
        /// <returns></returns>
        Task<ExamCheckList> GetCheckList(Guid examId);

        /// <summary>
        /// Создание структуры списка контрольных действий и сохранение
        /// </summary>
        /// <param name="exam"></param>
        /// <returns></returns>
        Task<ExamCheckList> LoadCheckList(ExamView exam);

        /// <summary>
        /// Сброс данных о выбранном сканере
        /// </summary>
        Task<ExamCheckList> ResetScanner(ExamView exam);
        
        /// <summary>
        /// Сброс данных о выполнении калибровки
        /// </summary>
        Task<ExamCheckList> ResetScannerCalibrationState(ExamView exam);
        
        /// <summary>
        /// Сброс данных о выполнении тестового сканирования
        /// </summary>
        Task<ExamCheckList> ResetTestScan(ExamView exam);

        /// <summary>
        /// Сброс данных о выполнении тестового сканирования
        /// </summary>
        /// <param name="examId">ID экзамена</param>
        Task<ExamCheckList> ResetTestScanState(Guid examId);

        /// <summary>
        /// Сохранение списка контрольных действий
        /// </summary>
        /// <param name="checkList"></param>
        /// <returns></returns>
        Task<ExamCheckList> Save(ExamCheckList checkList);

        /// <summary>
        /// Сохранение факта установки даты и времени компьютера
        /// </summary>
        /// <param name="exam"></param>
        /// <param name="isChecked"></param>
        /// <returns></returns>
        Task<ExamCheckList> SetDateTimeChecked(ExamView exam, bool isChecked);

        /// <summary>
        /// Сохранение факта сохранения протокола
        /// </summary>
        /// <param name="exam"></param>
        /// <param name="protocolSaved"></param>
        /// <returns></returns>
        Task<ExamCheckList> SetProtocolSaved(ExamView exam, bool protocolSaved);

        /// <summary>
        /// Сохранение информации о выбранном сканере
        /// </summary>
        /// <param name="exam"></param>
        /// <param name="scanner"></param>
        /// <returns></returns>
        Task<ExamCheckList> SetScanner(ExamView exam, string scanner);

        /// <summary>
        /// Сохранение данных о выполнении калибровки
        /// </summary>
        /// <param name="exam"></param>
        /// <param name="isCalibrated"></param>
        /// <returns></returns>
        Task<ExamCheckList> SetScannerCalibrationState(ExamView exam, bool isCalibrated);

        /// <summary>
        /// Сохранение факта выполнения тестового сканирования
        /// </summary>
        /// <param name="exam"></param>
        /// <param name="testScanCompleted"></param>
        /// <returns></returns>
        Task<ExamCheckList> SetTestScanCompleted(ExamView exam, bool testScanCompleted);

        /// <summary>
        /// Сохранение факта проверки токена
        /// </summary>
        /// <param name="exam"></param>
        /// <param name="certificate"></param>
        /// <returns></returns>
        Task<ExamCheckList> SetTokenValidated(ExamView exam, X509Certificate2 certificate);
    }
}
