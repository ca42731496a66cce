/*
 * Loads print journals from files for the current exam. Each file is deserialized as a
 * PrintProtocol and checked against the station and exam. Only journals ended with GosExamEnd are
 * kept, duplicated keys are removed, and the rest are grouped by auditory. For each auditory, the
 * public load calls the private overload. That overload takes the participant count from the exam
 * key, counts distinctly printed documents, upserts a PrintAuditories row and updates the auditory
 * through the exam service. GetAuditoryFromJournalsAsync reads that stored row back as a DTO.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.ProtocolEntities.Protocols;
using Evvetia.Serializer.Serializer;
using Evvetia.ValidationMessage;
using Evvetia.ValidationMessage.Enums;
using Scanner.Core.Entities;
using Scanner.Engine.Data;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;
using Station = Scanner.Engine.Dto.Station;
using Auditory = Scanner.Engine.Dto.Auditory;
using AuditoryStatistic = Scanner.Engine.Dto.AuditoryStatistic;

namespace Scanner.Engine.Services
{
    public class JournalService:IJournalService
    {
        private readonly ILogger _logger;
        private readonly IExamService _examService;
        private readonly ISymmetricKeyService _symmetricKeyService;
        private readonly IBSerializer _serializer;
        private readonly ScanDbWrapper _scanDb;
        private readonly IMapper _mapper;


        public JournalService(
            IExamService examService,
            ISymmetricKeyService symmetricKeyService,
            IBSerializer serializer,
            ScanDbWrapper scanDb,
            IMapper mapper, 
            ILogger logger)
        {
            _logger = logger;
            _mapper = mapper;
            _examService = examService;
            _symmetricKeyService = symmetricKeyService;
            _serializer = serializer;
            _scanDb = scanDb;
        }


        /// <summary>
        /// Загрузка жунралов печати
        /// </summary>
        /// <param name="station">Текущая станция</param>
        /// <param name="exam">Текущий экзамен</param>
        /// <param name="files">Журналы печати</param>
        /// <returns> Информация о результатах загрузки </returns>
        public async Task<LoadPrintJoutnalsResult> LoadJournalAsync(Station station, ExamView exam, List<string> files)
        {
            // TotalFiles counts every path passed in. Any file skipped for format, exam mismatch,
            // reason or duplication therefore keeps LoadedFiles below it, and the result becomes
            // Failed.
            var result = new LoadPrintJoutnalsResult() { TotalFiles = files.Count() };
            var items = new List<PrintProtocol>();
            // Journals that deserialize correctly but ended for a reason other than GosExamEnd are
            // kept by path and reported in NotUsedPrintStation; they are never loaded.
            var notUsed = new Dictionary<string, PrintProtocol>();
            foreach (var file in files)
            {
                try
                {
                    using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                    {
                        // A file that cannot be opened or deserialized throws into the catch
                        // below, which sets HasWrongFormat, logs the error and continues with the
                        // next file.
                        var journal = await _serializer.DeserializeAsync<PrintProtocol>(fs);
                        // A journal whose exam, region, station or subject differs is skipped and
                        // only flags HasWrongExam.
                        if (journal != null && CheckData(station, exam, journal).Any())
                        {
                            result.HasWrongExam = true;
                            continue;
                        }
                        //Журналы может быть NULL, если они формата StationProtocol, но это не должно быть
                        if (journal != null)
                        {
                            if (journal.Reason != EndExamReason.GosExamEnd)
                            {
                                notUsed.Add(file, journal);
                                continue;
                            }
                            items.Add(journal);
                        }
                    }
                }
                catch (Exception e)
                {
                    result.HasWrongFormat = true;
                    _logger.Error(e, true);
                }
            }


            //Режем дубликаты
            var grouping = items
                .GroupBy(j => new
                {
                    j.ExamDate,
                    j.SubjectCode,
                    j.StationCode,
                    j.PositionNumber,
                    j.ComputerUniqueHash
                })
                .Select(g => new {Key = g.Key, Count = g.Count(), First = g.FirstOrDefault()});

            //Если количество протоколов по одному ключу больше 1, значит есть какие-то дубликаты
            if (grouping.Any(x => x.Count > 1))
            {
                result.HasDuplicates = true;
            }
            // The join keeps only journals whose five-field key occurs once, so every copy of a
            // duplicated key is dropped, not just the extras. Two files with the same date,
            // subject, station, position and hash both stay unloaded. The survivors are grouped by
            // AuditoryCode so each auditory is saved in one call.
            var journals = items
                .Join(grouping.Where(x => x.Count == 1), 
                    j => new
                    {
                        j.ExamDate,
                        j.SubjectCode,
                        j.StationCode,
                        j.PositionNumber,
                        j.ComputerUniqueHash
                    },
                    gr => new
                    {
                        gr.Key.ExamDate,
                        gr.Key.SubjectCode,
                        gr.Key.StationCode,
                        gr.Key.PositionNumber,
                        gr.Key.ComputerUniqueHash
                    },
                    (j, gr)=> new {j,gr})
                .GroupBy(a => a.j.AuditoryCode, a => a.j)
                .Select(g => new { AuditoryCode = g.Key, Journals = g.Select(x => x) });

            // A group's journal count is added only when its save succeeded. For example, 5 files
            // with one duplicate pair and one wrong-exam file give at most 2 loaded of 5, so
            // Result is Failed.
            int loaded = 0;
            foreach (var journal in journals)
            {
                var loadResult = await LoadJournalAsync(exam.Id, journal.AuditoryCode, journal.Journals);
                loaded = loadResult.IsLoaded ? loaded + journal.Journals.Count() : loaded;
                // AuditoryWasMissing can be set even when the save succeeded, so an auditory may
                // count as loaded and still be listed in ExceptKeyAuditories.
                if (loadResult.AuditoryWasMissing)
                {
                    result.ExceptKeyAuditories.Add(journal.AuditoryCode);
                }
            }

            result.LoadedFiles = loaded;
            result.NotUsedPrintStation = notUsed.Select(i => i.Key ?? "").ToList();
            result.Result = (result.TotalFiles == result.LoadedFiles) ? CheckRuleResult.Success : CheckRuleResult.Failed;
            return result;
        }


        /// <summary>
        /// Загрузка жунрала в базу данных
        /// </summary>
        /// <param name="examId">Идентификатор экзамена</param>
        /// <param name="auditoryCode">Код аудитории</param>
        /// <param name="item">Журнал</param>
        /// <returns>Результат загрузки</returns>
        private async Task<LoadJournalResult> LoadJournalAsync(Guid examId, int auditoryCode, IEnumerable<PrintProtocol> item)
        {
            // Any exception in the steps below, from the lookups to either save, is logged and
            // becomes IsLoaded = false instead of propagating, so the caller adds nothing for that
            // auditory.
            var result = new LoadJournalResult();
            try
            {
                item = item.ToList();
                var currentAuditory = await _examService.GetAuditoryAsync(examId, auditoryCode);
                var auditory = currentAuditory ?? new Auditory()
                {
                    Code = auditoryCode,
                    ExamId = examId,
                    Statistic = new AuditoryStatistic()
                };
                // The auditory list comes from the exam's symmetric key. When the code is absent
                // there, ParticipantCount falls back to 0 and the caller learns this through
                // AuditoryWasMissing.
                var keyAuditory = (await _symmetricKeyService.GetAuditoriesFromKeyAsync(examId)).FirstOrDefault(x => x.Code == auditoryCode);
                result.AuditoryWasMissing = keyAuditory == null;
                var participants = keyAuditory?.ParticipantCount ?? 0;
                // Counts distinct document names with Success status across all journals of the
                // auditory. For example, two journals that both printed "A" successfully plus one
                // failed "B" give 1.
                var printed = item.SelectMany(x=>x.Printed).Where(x=>x.PrintStatus == PrintDocumentStatus.Success).Select(x=>x.Name).Distinct().Count();
                auditory.ParticipantCount = participants;
                auditory.Printed = printed;
                await _scanDb.ExecuteAsync(async c =>
                {
                    // Upsert keyed on ExamId and Code: an existing row is updated, otherwise a new
                    // one is created, so reloading journals overwrites Printed rather than adding
                    // to it.
                    var dbAuditory = await c.PrintAuditories.FirstOrDefaultAsync(a => a.ExamId == examId && a.Code == auditoryCode) ?? new Scanner.Core.Entities.AuditoryFromJournal()
                    {
                        ExamId = examId,
                        Code = auditoryCode,
                    };
                    dbAuditory.Printed = printed;
                    c.PrintAuditories.AddOrUpdate(a => new { a.ExamId, a.Code }, dbAuditory);
                    await c.SaveChangesAsync();
                });

                // The exam service update runs after the database save, and IsLoaded is set only
                // when both have finished without an exception.
                await _examService.AddOrUpdateAuditory(auditory);
                result.IsLoaded = true;
            }
            catch (Exception e)
            {
                _logger.Error(e, true);
                result.IsLoaded = false;
            }

            return result;
        }




        /// <summary>
        /// Yields one validator message, looked up by a fixed code, for each mismatching field. As
        /// an iterator it compares lazily, so the loader's Any stops at the first mismatch.
        /// </summary>
        public IEnumerable<EvvetiaValidatorMessage> CheckData(Station station, ExamView exam, PrintProtocol journal)
        {
            if (journal.ExamDate != exam.ExamDate)
                yield return EvvetiaValidatorMessage.GetByCode(103);

            if (journal.RegionCode != station.Region)
                yield return EvvetiaValidatorMessage.GetByCode(104);

            if (journal.StationCode != station.Ppe)
                yield return EvvetiaValidatorMessage.GetByCode(105);

            if (journal.SubjectCode != exam.Subject.Code)
                yield return EvvetiaValidatorMessage.GetByCode(111);
        }


        public async Task<Dto.AuditoryFromJournal> GetAuditoryFromJournalsAsync(Guid currentExamId, int auditoryCode)
        {
            // Reads the row written by the private loader for this exam and auditory code and maps
            // it to the DTO.
            var journal = await _scanDb.ExecuteAsync(c => c.PrintAuditories.FirstOrDefaultAsync(a => a.ExamId == currentExamId && a.Code == auditoryCode)) ;
            return _mapper.Map<Dto.AuditoryFromJournal>(journal);
        }

    }
}
