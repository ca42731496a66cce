using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.ValidationMessage;
using Scanner.Engine.Dto;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Scheduler.Core.Enums;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Сервис операций с симметричным ключом
    /// </summary>
    public interface ISymmetricKeyService
    {
        /// <summary>
        /// Получить симметричный ключ
        /// </summary>
        /// <param name="examId">Id экзамена</param>
        /// <returns>Симетричный ключ</returns>
        Task<SymmetricKey> GetKeyAsync(Guid examId);

        /// <summary>
        /// Получение аудитории и количства бланков из ключа
        /// </summary>
        /// <param name="examId"></param>
        /// <returns></returns>
        Task<List<AuditoryFromKey>> GetAuditoriesFromKeyAsync(Guid examId);
        
        /// <summary>
        /// Получить данные из ключа
        /// </summary>
        /// <param name="examId"></param>
        /// <param name="auditoryCode"></param>
        /// <returns></returns>
        Task<AuditoryFromKey> GetAuditoryFromKey(Guid examId, int auditoryCode);

        /// <summary>
        /// Removes the stored key of an exam.
        /// </summary>
        Task DeleteSymmetricKeyAsync(Guid examId);

        /// <summary>
        /// Загрузить ключ симетричного шифрования
        /// </summary>
        /// <param name="station"></param>
        /// <param name="exam"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        Task<List<EvvetiaValidatorMessage>> LoadKeyAsync(Station station, ExamView exam, string fileName);


        /// <summary>
        /// Loads a password-protected key file; check the file with IsPasswordFile first to choose
        /// between this and LoadKeyAsync.
        /// </summary>
        Task<IEnumerable<EvvetiaValidatorMessage>> LoadKeyByPasswordAsync(ExamView exam, BlankSetType blankSetType, string fileName);

        /// <summary>
        /// Сохранить симметричный ключ
        /// </summary>
        Task SaveSymmetricKeyAsync(Guid examId, byte[] data, Dictionary<int, int> auditories, BlankSetType blankSetType);
        
        /// <summary>
        /// Tells a password key file apart from a plain key file by its name.
        /// </summary>
        bool IsPasswordFile(string fileName);

        /// <summary>
        /// Проверка симметричного ключа
        /// </summary>
        /// <param name="station"></param>
        /// <param name="exam"></param>
        /// <param name="metadata"></param>
        /// <returns></returns>
        IEnumerable<EvvetiaValidatorMessage> CheckData(Station station, ExamView exam, KeyExchangeMetadata metadata);

        /// <summary>
        /// Key exchange records stored for the exam.
        /// </summary>
        Task<KeyExchange[]> GetSymmetricKeyAsync(Guid examId);

        /// <summary>
        /// Picks the entries from metadata that belong to the given exam.
        /// </summary>
        IEnumerable<KeyExchange> GetCurrentExamKey(ExamView exam, KeyExchangeMetadata metadata);
        /// <summary>
        /// Saves whether the token check passed for the exam.
        /// </summary>
        Task SetTokenCheckedAsync(Guid examId, bool tokenChecked);
    }
}
