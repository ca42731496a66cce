using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Scanner.Engine.Core;
using Evvetia.Common.Infrastructure.Enums;
using Scanner.Engine.Dto;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Storage and lookup of exams, rooms and station data. Most methods are async; GetAuditory,
    /// GetStation and SaveStation also have synchronous forms for callers that cannot await.
    /// </summary>
    public interface IExamService
    {
        /// <summary>
        /// Получить даты проведения экзамена
        /// </summary>
        /// <returns></returns>
        Task<DateTime[]> GetExamDatesAsync();
        
        /// <summary>
        /// Получить местный токен
        /// </summary>
        /// <returns></returns>
        Task<Token> GetTokenAsync();
        
        /// <summary>
        /// Сохранить данные токена
        /// </summary>
        /// <returns></returns>
        Task<Token> SaveTokenAsync(Token token);
        
        /// <summary>
        /// Добавить аудитории в БД
        /// </summary>
        /// <param name="auditories"></param>
        /// <returns></returns>
        void AddAuditories(List<Auditory> auditories);

        /// <summary>
        /// Добавить или обновить аудиторию 
        /// </summary>
        /// <param name="auditory"></param>
        /// <returns></returns>
        Task<Auditory> AddOrUpdateAuditory(Auditory auditory);

        /// <summary>
        /// Добавление или обновление аудиторий 
        /// </summary>
        Task AddOrUpdateAuditory(IEnumerable<Auditory> auditories);

        /// <summary>
        /// Проверяет, что для данного экзамена есть аудитории
        /// </summary>
        /// <param name="examId"></param>
        /// <returns></returns>
        Task<bool> AuditoriesExists(Guid examId);
        
        /// <summary>
        /// Создает запись для экзамена
        /// </summary>
        /// <param name="examScheduleId"></param>
        /// <returns></returns>
        Task<ExamView> CreateExamAsync(Guid examScheduleId);
        
        /// <summary>
        /// Удаление аудитории
        /// </summary>
        /// <returns></returns>
        Task DeleteAuditoryAsync(Auditory auditory);
        
        /// <summary>
        /// Удаление ППЭ
        /// </summary>
        Task DeleteExamAsync(ExamView delExam);

        /// <summary>
        /// Удаление экзамена
        /// </summary>
        Task DeleteExamAsync(int wave, int subject, DateTime examDate);
        
        /// <summary>
        /// Завершить экзамен
        /// </summary>
        /// <param name="exam"></param>
        /// <param name="reason"></param>
        Task<ExamView> EndExamAsync(ExamView exam, EndExamReason reason);

        /// <summary>
        /// Получить список аудиторий для данного экзамена
        /// </summary>
        /// <param name="exam"></param>
        /// <returns></returns>
        Task<List<Auditory>> GetAuditoriesAsync(ExamView exam);
        
        /// <summary>
        /// Finds a room by its id within the exam.
        /// </summary>
        Task<Auditory> GetAuditoryAsync(Guid examId, Guid auditoryId);
        
        /// <summary>
        /// Finds a room by its code within the exam; codes are unique per exam per
        /// AuditoryCodeCompareAttribute.
        /// </summary>
        Task<Auditory> GetAuditoryAsync(Guid examId, int code);

        Auditory GetAuditory(Guid examId, int code);
        /// <summary>
        /// Получение информации об экзамене
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<ExamView> GetExamAsync(Guid id);
        
        /// <summary>
        /// Получение информации об экзамене
        /// </summary>
        /// <returns></returns>
        Task<ExamView> GetExamAsync(int wave, int subject, DateTime examDate);
        
        /// <summary>
        /// Получить список экзаменов, доступных в аудитории
        /// </summary>
        /// <param name="examId"></param>
        Task<List<ExamView>> GetExamsAsync(Guid?examId = null);
        
        /// <summary>
        /// Получить коды всех аудиторий
        /// </summary>
        /// <param name="examId"></param>
        Task<List<int>> GetExistingAuditoryCodesAsync(Guid examId);
        
        /// <summary>
        /// Формирует имя файла для экспорта данных
        /// </summary>
        /// <returns></returns>
        string GetExportNotificationReportFileName(Station station, ExamView exam);
        
        /// <summary>
        /// Получить состояние ключа и журналов
        /// </summary>
        /// <param name="exam"></param>
        /// <returns></returns>
        Task<KeyAndJournalsState> GetKeyAndJournalsStateAsync(ExamView exam);
        
        /// <summary>
        /// Returns a text location for the room.
        /// </summary>
        string GetLocation(Auditory auditory);

        /// <summary>
        /// Получение или создание аудитории
        /// </summary>
        /// <param name="examId"></param>
        /// <param name="auditoryCode"></param>
        /// <returns></returns>
        Task<Auditory> GetOrCreateAuditory(Guid examId, int auditoryCode);
        
        /// <summary>
        /// Получить аудиторию для ТС
        /// </summary>
        /// <param name="exam">ППЭ</param>
        /// <returns>Аудитория</returns>
        Task<Auditory> GetOrCreateTestAuditory(ExamView exam);

        /// <summary>
        /// Получить список всех регионов (кодов)
        /// </summary>
        /// <returns></returns>
        Task<List<Region>> GetRegionsAsync();
        
        /// <summary>
        /// Получить расписание экзаменов
        /// </summary>
        /// <returns></returns>
        Task<List<ExamSchedule>> GetSchedulesAsync();
        
        /// <summary>
        /// Информация о станции
        /// </summary>
        /// <returns></returns>
        Task<Station> GetStationAsync();
        
        /// <summary>
        /// Получить список предметов проведения экзамена
        /// </summary>
        /// <returns></returns>
        Task<List<Subject>> GetSubjectsAsync();
        
        /// <summary>
        /// Проверяет наличие бланков в базе
        /// </summary>
        /// <param name="currentExamId">Текущий экзамен</param>
        Task<bool> HasBlanksAsync(Guid currentExamId);
        
        /// <summary>
        /// Метод проверяет, есть ли в базе хоть один скан привязанный к заданному экзамену
        /// </summary>
        /// <param name="examId">Код экзамена</param>
        /// <returns></returns>
        Task<bool> HasScansAsync(Guid examId);
        
        /// <summary>
        /// Заблокировать станцию целиком
        /// </summary>
        /// <returns></returns>
        Task LockStation();
        
        /// <summary>
        /// Сбросить время экспорта для аудитории
        /// </summary>
        /// <param name="auditoryId"></param>
        /// <returns></returns>
        Task<Auditory> ResetAuditoryExportTimeAsyn(Guid auditoryId);
        
        /// <summary>
        /// Сохранение текущей аудитории
        /// </summary>
        /// <param name="exam"></param>
        /// <param name="auditory"></param>
        /// <returns></returns>
        Task SaveCurrentAuditoryAsync(ExamView exam, Auditory auditory);
        
        /// <summary>
        /// Сохранение информации о станции
        /// </summary>
        /// <param name="station"></param>
        /// <returns></returns>
        Task<Station> SaveStationAsync(Station station);
        
        /// <summary>
        /// Сохранение информации о станции
        /// </summary>
        /// <param name="station"></param>
        /// <returns></returns>
        Station SaveStation(Station station);
        
        /// <summary>
        /// Пропустить все уведомления для аудитории (кроме 3 и 13), и выбрать следующую уже отсканированную аудиторию, либо первую
        /// </summary>
        /// <param name="auditoryId"></param>
        /// <returns></returns>
        Task<Auditory> SetIgnoreNotificationsAsync(Guid auditoryId);
        
        /// <summary>
        /// Сохранение состояния 'Протокол был напечатан и сохранен'
        /// </summary>
        /// <param name="examId"></param>
        /// <param name="protocolWasSaved"></param>
        /// <returns></returns>
        Task<ExamView> SetProtocolWasSaved(Guid examId, bool protocolWasSaved);
        
        /// <summary>
        /// Установить состояние экзамена
        /// </summary>
        /// <param name="examId"></param>
        /// <param name="state"></param>
        /// <returns></returns>
        Task SetStateAsync(Guid examId, ExamState state);
        
        /// <summary>
        /// Обновить время экспорта для аудитории
        /// </summary>
        /// <param name="auditoryId"></param>
        /// <returns></returns>
        Task<Auditory> UpdateAuditoryExportTimeAsync(Guid auditoryId, DateTime exportDate);
        
        /// <summary>
        /// Sets the same export time on every listed room in one call.
        /// </summary>
        Task UpdateAuditoriesExportTimeAsync(List<Guid> auditoresId, DateTime exportDate);
        
        /// <summary>
        /// Синхронное получение информации о станции
        /// </summary>
        /// <returns></returns>
        Station GetStation();

        /// <summary>
        /// Добавление или обновление экзамена
        /// </summary>
        /// <returns></returns>
        Task<ExamView> AddOrUpdateExam(int wave, int subject, DateTime examDate, int auditoryCode, int participantCount);
        
        /// <summary>
        /// Выполнена ревизия
        /// </summary>
        /// <param name="examId"></param>
        /// <param name="completed"></param>
        /// <returns></returns>
        Task SetReviseCarriedOut(Guid examId, bool completed);
        
        /// <summary>
        /// Удалить все аудитории устных экзаменов
        /// </summary>
        /// <param name="exam"></param>
        /// <returns></returns>
        Task DeleteVoiceAuditories(ExamView exam);
        
        /// <summary>
        /// Сохранить аудитории устных экзаменов
        /// </summary>
        /// <param name="exam"></param>
        /// <param name="auditories"></param>
        /// <returns></returns>
        Task AddOrUpdateVoiceAuditories(ExamView exam, List<VoiceAuditory> auditories);

        /// <summary>
        /// Получить данные об аудиториях устных экзаменов
        /// </summary>
        /// <param name="exam"></param>
        /// <returns></returns>
        Task<List<VoiceAuditory>> GetVoiceAuditoriesAsync(ExamView exam);
    }
}
