/*
 * Loads an exam's access key from a file into the scan database, replacing any stored key, and
 * reads keys and key auditories back as DTOs. LoadKeyAsync deserializes key-exchange metadata and
 * checks it against the station and exam. It then keeps only the key exchanges and auditory
 * participant counts for the exam's subject and hands the serialized keys to SaveSymmetricKeyAsync
 * before locking the station. LoadKeyByPasswordAsync stores the raw file bytes once they
 * deserialize as password exchanges. Both loaders call DeleteSymmetricKeyAsync first, and both
 * delete and save run inside their own database transaction.
 */
using Evvetia.Common.Infrastructure;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.ValidationMessage;
using Scanner.Core.DbModel;
using Scanner.Core.Entities;
using Scanner.Engine.Data;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;
using Scheduler.Core.Enums;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Evvetia.Serializer.Serializer;
using Station = Scanner.Engine.Dto.Station;
using Auditory = Scanner.Core.Entities.Auditory;
using AuditoryStatistic = Scanner.Core.Entities.AuditoryStatistic;

namespace Scanner.Engine.Services
{
    public class SymmetricKeyService : ISymmetricKeyService
    {
        private readonly ILogger _logger;
        private readonly ScanDbWrapper _scanDb;
        private readonly IExamService _examService;
        private readonly IConfigurationService _configService;
        private readonly IMapper _mapper;
        private readonly IBSerializer _serializer;

        public SymmetricKeyService(IExamService examService, IConfigurationService configService, ScanDbWrapper scanDb, ILogger logger, IMapper mapper, IBSerializer serializer)
        {
            _logger = logger;
            _mapper = mapper;
            _serializer = serializer;
            _scanDb = scanDb;
            _examService = examService;
            _configService = configService;
        }

        public async Task DeleteSymmetricKeyAsync(System.Guid examId)
        {
            await _scanDb.ExecuteAsync(async c =>
           {
               // When no key exists the method returns inside the using block without committing,
               // so the transaction is disposed with no changes made.
               using (var tran = c.Database.BeginTransaction())
               {
                   try
                   {
                       var sk = await c.SymmetricKey.FirstOrDefaultAsync(s => s.ExamId == examId);
                       if (sk == null)
                       {
                           return;
                       }
                       var keyAuditories = await c.KeyAuditories.Where(k => k.ExamId == examId).ToListAsync();
                       if (keyAuditories.Any())
                       {
                           // Only auditories whose codes appear among the key auditories have
                           // their participant counts cleared; other auditories of the exam keep
                           // theirs.
                           var auditoryCodeList = keyAuditories.Select(k => k.Code).ToList();
                           foreach (var auditory in await c.Auditories.Where(a => a.ExamId == examId && auditoryCodeList.Contains(a.Code)).ToListAsync())
                           {
                               auditory.ParticipantCount = null;
                           }
                           c.KeyAuditories.RemoveRange(keyAuditories);
                           await c.SaveChangesAsync();
                       }
                       c.SymmetricKey.Remove(sk);
                       await c.SaveChangesAsync();
                       tran.Commit();
                   }
                   catch (Exception ex)
                   {
                       // Callers receive a new exception that does not carry the original one; the
                       // details exist only in the log.
                       tran.Rollback();
                       _logger.Error("Ошибка при удалении ключа доступа.", ex);
                       throw new Exception("Произошла ошибка при удалении ключа доступа!");
                   }
               }
           });
        }

        public async Task<List<EvvetiaValidatorMessage>> LoadKeyAsync(Station station, ExamView exam, string fileName)
        {
            try
            {
                // The stored key is removed before the new file is read. If reading, deserializing
                // or the checks fail, the exam is left with no key.
                await DeleteSymmetricKeyAsync(exam.Id);
                // A missing or unreadable file throws here and ends in the catch below, which
                // returns code 101.
                var fileContent = File.ReadAllBytes(fileName);
                var metadata = await _serializer.DeserializeAsync<KeyExchangeMetadata>(fileContent);
                if (metadata == null)
                {
                    return new List<EvvetiaValidatorMessage>
                    {
                        EvvetiaValidatorMessage.GetByCode(101)
                    };
                }
                // CheckData collects every mismatch rather than stopping at the first, and any
                // message at all stops the load before anything is saved.
                var keyExchanges = CheckData(station, exam, metadata).ToList();
                if (keyExchanges.Any())
                {
                    return keyExchanges;
                }
                _logger.Info($"Загрузка ключа доступа {fileName}.");
                var keyArray = GetCurrentExamKey(exam, metadata).ToArray();
                // For a subject with the ID blank set type only auditories of type 2 are kept.
                // Example: entries (code 5, count 12, type 2) and (code 6, count 8, type 1) for
                // the exam's subject give {5: 12} for ID, otherwise {5: 12, 6: 8}. A repeated
                // auditory code makes ToDictionary throw, which returns code 101.
                var auditories = metadata.AuditoiesInfo
                    .Where(a => a.SubjectCode == exam.Subject.Code && (exam.Subject.BlankSetType != BlankSetType.ID || a.AuditoryType == 2))
                    .ToDictionary(x => x.AuditoryCode, x => x.ParticipantCount);

                var examId = exam.Id;
                var data = await _serializer.SerializeAsync(keyArray);
                await SaveSymmetricKeyAsync(examId, data, auditories, exam.Subject.BlankSetType);
                // The station is locked only after the key and its auditories have been committed.
                await _examService.LockStation();
                _logger.Info("Ключ доступа загружен.");
                return new List<EvvetiaValidatorMessage>
                {
                    EvvetiaValidatorMessage.GetByCode(100)
                };
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                return new List<EvvetiaValidatorMessage>
                {
                    EvvetiaValidatorMessage.GetByCode(101)
                };
            }
        }

        public async Task<IEnumerable<EvvetiaValidatorMessage>> LoadKeyByPasswordAsync(ExamView exam, BlankSetType blankSetType, string fileName)
        {
            // The same code is returned both for a file that is not a password file and for any
            // exception: 401 for an independent exam, otherwise 102.
            var wrongFileCode = _configService.ExamType == ExamType.IndependentExam ? 401 : 102;
            try
            {
                await DeleteSymmetricKeyAsync(exam.Id);
                if (!IsPasswordFile(fileName))
                {
                    return new[] { EvvetiaValidatorMessage.GetByCode(wrongFileCode) };
                }
                _logger.Info("Загрузка ключа доступа по паролю.");
                var data = File.ReadAllBytes(fileName);
                // Passing null auditories skips all auditory updates, so only the key row is
                // written.
                await SaveSymmetricKeyAsync(exam.Id, data, null, blankSetType);
                _logger.Info("Ключ доступа по паролю загружен.");
                return new[] {EvvetiaValidatorMessage.GetByCode(100)};
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                return new[] { EvvetiaValidatorMessage.GetByCode(wrongFileCode) };
            }
        }

        public async Task SaveSymmetricKeyAsync(Guid examId, byte[] data, System.Collections.Generic.Dictionary<int, int> auditories, BlankSetType blankSetType)
        {
            // Station and exam are read before the transaction opens. A null region is passed as 0
            // when asking whether scanning happens in the auditory.
            var station = await _examService.GetStationAsync();
            var exam = await _examService.GetExamAsync(examId);
            var scanInAuditory = _configService.ScanInAuditory(station.Region ?? 0);
            await _scanDb.ExecuteAsync(async c =>
            {
                using (var tran = c.Database.BeginTransaction())
                {
                    try
                    {
                        if (auditories != null && auditories.Any())
                        {
                            // Auditory rows are created or updated only outside the print station,
                            // and only when not scanning in the auditory or when the loaded exam's
                            // subject uses the ID blank set type. That subject comes from the exam
                            // read above, not from the blankSetType parameter.
                            if (_configService.Application != Enums.App.PrintStation)
                            {
                                if (!scanInAuditory || exam.Subject.BlankSetType == BlankSetType.ID)
                                {
                                    // Staff, test-scan and deleted auditories are left out of the
                                    // rows that key entries can update.
                                    var newAuditories = await c.Auditories.Where(a =>
                                        a.ExamId == examId &&
                                        a.Code != Core.ScanConstants.StaffCode &&
                                        a.Code != Core.ScanConstants.TestScanCode &&
                                        !a.IsDeleted).ToListAsync();
                                    foreach (var auditory in auditories.Where(p => p.Value > 0))
                                    {
                                        // An existing auditory with the same code is reused,
                                        // otherwise a new one with an empty statistic is created.
                                        // AddOrUpdate matches on Id.
                                        var newAuditory = newAuditories.FirstOrDefault(a => a.Code == auditory.Key)
                                                          ?? new Auditory()
                                                          {
                                                              ExamId = examId,
                                                              Code = auditory.Key,
                                                              Statistic = new AuditoryStatistic()
                                                          };
                                        newAuditory.ParticipantCount = auditory.Value;
                                        c.Auditories.AddOrUpdate(a => a.Id, newAuditory);
                                    }
                                }
                            }
                            // Key auditories are written whatever the application or scan mode,
                            // but only for positive counts. Example: {5: 12, 6: 0} yields one row,
                            // code 5 with count 12.
                            var keyAuditories = auditories.Where(p => p.Value > 0).Select(p => new Scanner.Core.Entities.AuditoryFromKey
                            {
                                ExamId = examId,
                                Code = p.Key,
                                ParticipantCount = p.Value
                            });
                            c.KeyAuditories.AddRange(keyAuditories);
                            await c.SaveChangesAsync();
                        }
                        // AddOrUpdate keyed on ExamId replaces any existing row for the exam,
                        // keeping one key per exam. LoadDateTime uses local time.
                        var sk = new Scanner.Core.Entities.SymmetricKey {ExamId = examId, Data = data, LoadDateTime = DateTime.Now};
                        c.SymmetricKey.AddOrUpdate(i => i.ExamId, sk);
                        await c.SaveChangesAsync();
                        tran.Commit();
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        // Logged and rethrown, so the load reports the key as not loaded.
                        _logger.Error("Ошибка при сохранении ключа доступа.", ex);
                        throw;
                    }
                }
            });
        }

        public bool IsPasswordFile(string fileName)
        {
            try
            {
                using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    // Any non-null result counts as a password file. Exceptions, including a
                    // missing file, are logged and give false.
                    var data = _serializer.Deserialize<PasswordExchange[]>(fs);
                    return data != null;
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex, true);
                return false;
            }
        }

        public IEnumerable<EvvetiaValidatorMessage> CheckData(Station station, ExamView exam, KeyExchangeMetadata metadata)
        {
            var result = new List<EvvetiaValidatorMessage>();
            // Date, region and station code are checked independently, adding 103, 104 and 105
            // respectively, so up to three messages can come back.
            if (metadata.ExamDate != exam.ExamDate)
            {
                result.Add(EvvetiaValidatorMessage.GetByCode(103));
            }
            if (metadata.RegionCode != station.Region)
            {
                result.Add(EvvetiaValidatorMessage.GetByCode(104));
            }
            if (metadata.StationCode != station.Ppe)
            {
                result.Add(EvvetiaValidatorMessage.GetByCode(105));
            }
            return result;
        }

        public async Task<KeyExchange[]> GetSymmetricKeyAsync(Guid examId)
        {
            // Null is returned both when no key is stored and when its data fails to deserialize,
            // and callers cannot tell the two apart.
            var key = await GetKeyAsync(examId);
            if (key == null)
            {
                return null;
            }
            try
            {
                return await _serializer.DeserializeAsync<KeyExchange[]>(key.Data);
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message, ex);
                return null;
            }
        }

        public IEnumerable<KeyExchange> GetCurrentExamKey(ExamView exam, KeyExchangeMetadata metadata)
        {
            // Null metadata gives null, not an empty sequence. The subject filter below is lazy
            // and runs only when the result is enumerated.
            if (metadata == null)
            {
                return null;
            }
            return metadata.KeyExchanges.Where(k => k.SubjectCode == exam.Subject.Code);
        }

        public async Task SetTokenCheckedAsync(Guid examId, bool tokenChecked)
        {
            await _scanDb.ExecuteAsync(async c =>
            {
                // A missing key is ignored silently, with nothing saved.
                var key = await c.SymmetricKey.FirstOrDefaultAsync(s => s.ExamId == examId);
                if (key == null)
                {
                    return;
                }
                key.TokenChecked = tokenChecked;
                await c.SaveChangesAsync();
            });
        }

        public async Task<Dto.SymmetricKey> GetKeyAsync(System.Guid examId)
        {
            // The first key row for the exam is mapped to the DTO type.
            var key = await _scanDb.ExecuteAsync(c => c.SymmetricKey.FirstOrDefaultAsync(k => k.ExamId == examId));
            return _mapper.Map<Dto.SymmetricKey>(key);
        }

        public async Task<List<Dto.AuditoryFromKey>> GetAuditoriesFromKeyAsync(Guid examId)
        {
            var result =
                await _scanDb.ExecuteAsync(c => c.KeyAuditories.Where(a => a.ExamId == examId).ToListAsync());
            return _mapper.Map<List<Dto.AuditoryFromKey>>(result);
        }

        public async Task<Dto.AuditoryFromKey> GetAuditoryFromKey(Guid examId, int auditoryCode)
        {
            // Returns the first key auditory matching both exam and code, mapped to its DTO.
            var result = await _scanDb.ExecuteAsync(c =>
                c.KeyAuditories.FirstOrDefaultAsync(a =>
                    a.ExamId == examId
                    && a.Code == auditoryCode));
            return _mapper.Map<Dto.AuditoryFromKey>(result);
        }
    }
}
