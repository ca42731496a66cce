using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvetia.ValidationMessage;
using Scanner.Engine.Dto;
using Evvetia.ProtocolEntities.Protocols;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Loads printed auditory journals for an exam and checks them against the station and exam.
    /// </summary>
    public interface IJournalService
    {
        /// <summary>
        /// Проверка данных
        /// </summary>
        /// <param name="station"></param>
        /// <param name="exam"></param>
        /// <param name="journal"></param>
        /// <returns></returns>
        IEnumerable<EvvetiaValidatorMessage> CheckData(Station station, ExamView exam, PrintProtocol journal);

        /// <summary>
        /// Получить данные аудитории из журнала
        /// </summary>
        /// <param name="currentExamId"></param>
        /// <param name="auditoryCode"></param>
        /// <returns></returns>
        Task<AuditoryFromJournal> GetAuditoryFromJournalsAsync(Guid currentExamId, int auditoryCode);

        /// <summary>
        /// Загрузка журналов
        /// </summary>
        /// <param name="exam"></param>
        /// <param name="files"></param>
        /// <returns></returns>
        Task<LoadPrintJoutnalsResult> LoadJournalAsync(Station station, ExamView exam, List<string> files);
    }
}
