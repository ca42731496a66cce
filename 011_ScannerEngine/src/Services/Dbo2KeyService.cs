/*
 * Manages the key file that supplies blank numbers, and tracks which of those numbers have been
 * printed. LoadKey reads the file, checks its region, station and hardware hash against this
 * machine, and stores it in the database as the only active key. Earlier active keys are
 * soft-deleted when a new one is stored. Later calls read that key's numbers and subtract both the
 * database IsPrinted flag and the numbers kept by RegistryService. SetNumbersPrinted marks numbers
 * used and opens a print session in the statistic table, whose status is changed afterwards by
 * number or by session id.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Evvetia.Common;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Infrastructure.Dbo2;
using Evvetia.Common.Infrastructure.Enums.Common;
using Evvetia.Common.WMI;
using Evvetia.Serializer.Serializer;
using Evvetia.Extension;
using Microsoft.WindowsAPICodePack.Dialogs;
using Scanner.Core.DbModel;
using Scanner.Core.Entities;
using Scanner.Engine.Data;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;
using Dbo2Key = Scanner.Core.Entities.Dbo2Key;
using Dbo2Numbers = Scanner.Core.Entities.Dbo2Numbers;
using AutoMapper;
using System.IO;

namespace Scanner.Engine.Services
{
    /// <summary>
    /// Every database call goes through ScanDbWrapper.ExecuteAsync, so each method works in its own
    /// context. Entities loaded in one call are re-queried by id in the next.
    /// </summary>
    public class Dbo2KeyService
    {
        private readonly IBSerializer _serializer;
        private readonly IMapper _mapper;
        private readonly ILogger _logger;
        /// <summary>
        /// Keeps a second list of printed numbers outside the database. HasKey, GetNumbersForPrint
        /// and GetNumbersInfo subtract it from the database numbers.
        /// </summary>
        private readonly RegistryService _registryService;
        private readonly IExamService _examService;
        private readonly ScanDbWrapper _scanDb;

        /// <summary>
        /// The string argument is the file name without its directory. The status says which check
        /// or step failed.
        /// </summary>
        public event Action<Dbo2KeyLoadStatus, string> OnError;
        public event Action<Dbo2KeyInfo> OnKeyLoaded;

        public Dbo2KeyService(IBSerializer serializer, IMapper mapper, ILogger logger, RegistryService registryService, IExamService examService, ScanDbWrapper scanDb)
        {
            _serializer = serializer;
            _mapper = mapper;
            _logger = logger;
            _registryService = registryService;
            _examService = examService;
            _scanDb = scanDb;
        }

        /// <summary>
        /// Supplies the region and station codes that Validate compares with the key.
        /// </summary>
        private async Task<Scanner.Engine.Dto.Station> GetStation()
        {
            return await _examService.GetStationAsync();
        }

        /// <summary>
        /// Returns true while at least one standard number of a non-deleted key is unprinted both
        /// in the database and in the registry. Example: the database has unprinted A, B and C, and
        /// the registry holds A and B; Except leaves C, so the result is true.
        /// </summary>
        public async Task<bool> HasKey()
        {
            var printed = _registryService.ReadNumbers();
            var numbers = await _scanDb.ExecuteAsync(async t => await (from k in t.Dbo2Key
                                                                       join n in t.Dbo2Numbers on k.Id equals n.Dbo2KeyId
                                                                       where k.IsDeleted == false && n.IsPrinted == false && n.BlankKind == BlankKind.Standart
                                                                       select n.Number).ToListAsync());
            return numbers.Except(printed).Any();
        }

        public async Task LoadKey()
        {
            // Only one file with the "dat" extension can be picked, and the dialog is owned by the
            // application's main window.
            using (var dlg = new CommonOpenFileDialog
            {
                DefaultExtension = "dat",
                Filters = { new CommonFileDialogFilter("Ключ для ДБО№2", "dat") },
                Multiselect = false
            })
            {
                if (dlg.ShowDialog(Application.Current.MainWindow) == CommonFileDialogResult.Ok)
                {
                    // Anything that throws while reading, deserializing, validating or saving is
                    // logged and reported as FormatError, including database failures.
                    try
                    {
                        using (var fs = new FileStream(dlg.FileName, FileMode.Open, FileAccess.Read))
                        {
                            var key = await _serializer.DeserializeAsync<Dbo2KeyDto>(fs);
                            // A failed check has already raised its own OnError inside Validate,
                            // so here the method simply returns without raising OnKeyLoaded.
                            if (await Validate(key, Path.GetFileName(dlg.FileName)))
                            {
                                var savedKey = await SaveKeyInDb(key, Path.GetFileName(dlg.FileName));
                                OnKeyLoaded?.Invoke(savedKey);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Error(ex.Message, true);
                        OnError?.Invoke(Dbo2KeyLoadStatus.FormatError, Path.GetFileName(dlg.FileName));
                    }
                }
            }
        }

        /// <summary>
        /// The old keys are marked deleted and the new key is added in the same context, and one
        /// SaveChangesAsync stores both. After a successful load only the new key is active, which
        /// GetKey and the other lookups rely on.
        /// </summary>
        private async Task<Dbo2KeyInfo> SaveKeyInDb(Dbo2KeyDto dto, string fileName)
        {
            var savedKey = await _scanDb.ExecuteAsync(async t =>
            {
                //Если в базе уже сохранен ключ - удаляем (помечаем на удаление)
                foreach (Dbo2Key dbo2Key in await t.Dbo2Key.Where(x => x.IsDeleted == false).ToListAsync())
                {
                    dbo2Key.IsDeleted = true;
                }

                Dbo2Key key = _mapper.Map<Scanner.Core.Entities.Dbo2Key>(dto);
                key.IsDeleted = false;
                key.FileName = fileName;

                // Setting the back reference lets Entity Framework fill in each number's foreign
                // key to the new key when it saves.
                foreach (Dbo2Numbers dbo2Numbers in key.Dbo2Numbers)
                {
                    dbo2Numbers.Dbo2Key = key;
                }
                t.Dbo2Key.Add(key);
                t.Dbo2Numbers.AddRange(key.Dbo2Numbers);
                await t.SaveChangesAsync();
                var res = _mapper.Map<Scanner.Core.Entities.Dbo2Key, Dbo2KeyInfo>(key);
                // For a new key the available and total figures are the same count per blank kind.
                // Neither IsPrinted nor the registry is consulted here.
                res.Dbo2NumbersInfo = new Dbo2NumbersInfo()
                {
                    AvalibleStandart = key?.Dbo2Numbers?.Where(x => x.BlankKind == BlankKind.Standart).Count() ?? 0,
                    TotalStandart = key?.Dbo2Numbers?.Where(x => x.BlankKind == BlankKind.Standart).Count() ?? 0,
                    AvalibleChine = key?.Dbo2Numbers?.Where(x => x.BlankKind == BlankKind.Chine).Count() ?? 0,
                    TotalChine = key?.Dbo2Numbers?.Where(x => x.BlankKind == BlankKind.Chine).Count() ?? 0,
                };
                return res;
            });
            return savedKey;

        }


        /// <summary>
        /// The checks run in a fixed order: region, then station, then this computer's WMI-based
        /// hash. The first mismatch raises OnError with its own status and returns false.
        /// </summary>
        private async Task<bool> Validate(Dbo2KeyDto key, string fileName)
        {
            var station = await GetStation();
            if (station.Region != key.RegionCode)
            {
                OnError?.Invoke(Dbo2KeyLoadStatus.RegionError, fileName);
                return false;
            }
            if (station.Ppe != key.StationCode)
            {
                OnError?.Invoke(Dbo2KeyLoadStatus.StationError, fileName);
                return false;
            }

            var hash = WmiUtility.GetUniqueHash(out _);
            if (hash != key.ComputerUniqueHash)
            {
                OnError?.Invoke(Dbo2KeyLoadStatus.RegistrationError, fileName);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns null when no key is active. Available counts exclude numbers flagged IsPrinted
        /// in the database but, unlike GetNumbersInfo, not numbers held only in the registry.
        /// </summary>
        public async Task<Dbo2KeyInfo> GetKey()
        {
            var keyInfo = await _scanDb.ExecuteAsync(async t =>
            {
                var key = await t.Dbo2Key.Where(x => x.IsDeleted == false).FirstOrDefaultAsync();
                if (key == null) return null;
                var nums = await t.Dbo2Numbers.Where(x => x.Dbo2KeyId == key.Id).ToListAsync();

                var k = _mapper.Map<Scanner.Core.Entities.Dbo2Key, Dbo2KeyInfo>(key);
                k.Dbo2NumbersInfo = new Dbo2NumbersInfo()
                {
                    AvalibleStandart = nums.Where(x => x.BlankKind == BlankKind.Standart && !x.IsPrinted).Count(),
                    TotalStandart = nums.Where(x => x.BlankKind == BlankKind.Standart).Count(),
                    AvalibleChine = nums.Where(x => x.BlankKind == BlankKind.Chine && !x.IsPrinted).Count(),
                    TotalChine = nums.Where(x => x.BlankKind == BlankKind.Chine).Count(),
                };
                return k;
            });
            return keyInfo;
        }

        /// <summary>
        /// Returns up to count unprinted numbers of the requested kind that are also absent from
        /// the registry. Example: count 3 with two eligible numbers returns two; with no active key
        /// it returns an empty array.
        /// </summary>
        public async Task<string[]> GetNumbersForPrint(BlankKind blankKind, int count)
        {
            var result = await _scanDb.ExecuteAsync(async t =>
            {
                var key = await t.Dbo2Key.Where(x => x.IsDeleted == false).FirstOrDefaultAsync();
                if (key == null) return Array.Empty<string>();

                var printed = _registryService.ReadNumbers();
                var numbers = (await t.Dbo2Numbers.Where(x => x.Dbo2KeyId == key.Id && x.BlankKind == blankKind && x.IsPrinted == false)
                    .Where(x => !printed.Contains(x.Number)).Take(count).ToListAsync())
                    .Select(x => x.Number);
                return numbers.ToArray();
            });
          
            return result;
        }



        /// <summary>
        /// Flags the matching numbers of the active key as printed. Numbers belonging to other keys
        /// are ignored by the query.
        /// </summary>
        public async Task SetNumbersPrinted(string[] nums)
        {
            var dbo2Key = await _scanDb.ExecuteAsync(async t =>
            {
                var key = await t.Dbo2Key.Where(x => x.IsDeleted == false).FirstOrDefaultAsync();
                if (key == null) return null;
                var n = await t.Dbo2Numbers.Where(x => x.Dbo2KeyId == key.Id && nums.Contains(x.Number)).ToListAsync();
                n.ForEach(async x => { x.IsPrinted = true; });

                await t.SaveChangesAsync();
                return key;
            });

            // The registry is written only when the key's IsStandartWaveType is false. For the
            // other wave the database flag alone keeps the numbers out of later lookups.
            if (dbo2Key != null && dbo2Key.IsStandartWaveType == false) // записываем в реесть только если это бланки первой волны
            {
                _registryService.WriteNumbers(nums);
            }

            // Statistics are written in a separate ExecuteAsync call after the flags are saved, so
            // a failure there leaves the numbers flagged without a session row.
            if (dbo2Key != null)
                await WriteStatistic(dbo2Key, nums);
        }


        /// <summary>
        /// Добавить в базу статистику о печати
        /// </summary>
        /// <param name="dbo2Key"></param>
        /// <param name="nums"></param>
        /// <returns></returns>
        private async Task WriteStatistic(Dbo2Key dbo2Key, string[] nums)
        {
            // The key is reloaded by id because the passed entity came from another context.
            await _scanDb.ExecuteAsync(async t =>
            {
                var key = await t.Dbo2Key.Where(x => x.Id == dbo2Key.Id).FirstOrDefaultAsync();
                if (key != null)
                {
                    // All numbers passed in one call share a single session id and timestamp.
                    // GetPrintStatistic relies on this to show them as one row.
                    var sessionId = Guid.NewGuid();
                    var printDate = DateTime.Now;
                    (await t.Dbo2Numbers.Where(x => nums.Contains(x.Number) && x.Dbo2KeyId == key.Id).ToListAsync()).ForEach(x =>
                    {
                        // New rows start as NotDefined until SetNumbersStatus records success or
                        // rejection.
                        t.Dbo2PrintStatictic.Add(new Dbo2PrintStatictic()
                        {
                            Dbo2NumberId = x.Id,
                            PrintSesstionId = sessionId,
                            PrintDate = printDate,
                            Status = DboPrintStatus.NotDefined
                        });
                    });
                }
                await t.SaveChangesAsync();
            });
        }


        /// <summary>
        /// Установить статус печати (бланк в брак)
        /// </summary>
        /// <param name="nums"></param>
        /// <returns></returns>
        public async Task SetNumbersStatusReject(string[] nums)
        {
            await SetNumbersStatus(DboPrintStatus.Rejected, nums);
        }

        /// <summary>
        /// Установить статус печати (бланк успешно напечатан)
        /// </summary>
        /// <param name="nums"></param>
        /// <returns></returns>
        public async Task SetNumbersStatusSuccess(string[] nums)
        {
            await SetNumbersStatus(DboPrintStatus.Success, nums);
        }


        /// <summary>
        /// Установить статус печати
        /// </summary>
        /// <param name="status"></param>
        /// <param name="nums"></param>
        /// <returns></returns>
        private async Task SetNumbersStatus(DboPrintStatus status, string[] nums)
        {
            // Changes every non-deleted statistic row for these numbers, in any session and under
            // any key, not only the latest print.
            await _scanDb.ExecuteAsync(async t =>
            {
                (await t.Dbo2PrintStatictic.Join(
                    t.Dbo2Numbers,
                    s => s.Dbo2NumberId,
                    n => n.Id,
                    (s, n) => new { s, n })
                    .Where(x => nums.Contains(x.n.Number)
                        && x.s.IsDeleted == false)
                    .Select(x => x.s).ToListAsync())
                    .ForEach(x =>
                        x.Status = status);

                await t.SaveChangesAsync();
            });
        }

        /// <summary>
        /// Установить статус печати
        /// </summary>
        /// <param name="status"></param>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        private async Task SetNumbersStatus(DboPrintStatus status, Guid sessionId)
        {
            // Changes only the rows of one print session, which is the id that GetPrintStatistic
            // shows for each row.
            await _scanDb.ExecuteAsync(async t =>
            {
                (await t.Dbo2PrintStatictic.Where(x => x.PrintSesstionId == sessionId && x.IsDeleted == false)
                .ToListAsync()).ForEach(x => x.Status = status);
                await t.SaveChangesAsync();
            });
        }

        /// <summary>
        /// Статистика печати
        /// </summary>
        /// <returns></returns>
        public async Task<PrintStatistic[]> GetPrintStatistic()
        {
            // The join covers keys and statistic rows without any IsDeleted filter, and the
            // grouping runs in memory after ToListAsync. Rows are grouped by wave flag, date,
            // session, status and blank kind. Example: a session printing standard numbers A, B
            // and C, all NotDefined, becomes one row with Count 3 and Numbers "A, B, C". If B is
            // later rejected by number, that session splits into two rows. The status is converted
            // to PrintStatus by its numeric value.
            return await _scanDb.ExecuteAsync(async t => (await t.Dbo2Key.Join(t.Dbo2Numbers, k => k.Id, n => n.Dbo2KeyId, (k, n) => new { k, n }).Join(
                        t.Dbo2PrintStatictic,
                        j => j.n.Id,
                        s => s.Dbo2NumberId,
                        (j, s) => new
                        {
                            PrintSesstionId = s.PrintSesstionId,
                            Number = j.n.Number,
                            IsStandartWaveType = j.k.IsStandartWaveType,
                            PrintDate = s.PrintDate,
                            BlankKind = j.n.BlankKind,
                            Status = s.Status
                        }).ToListAsync()).GroupBy(x => new
                        {
                            x.IsStandartWaveType,
                            x.PrintDate,
                            x.PrintSesstionId,
                            x.Status,
                            x.BlankKind
                        }, y => y.Number)
                    .OrderByDescending(x => x.Key.PrintDate).Select(x => new PrintStatistic
                    {
                        PrintSesstionId = x.Key.PrintSesstionId,
                        IsStandartWaveType = x.Key.IsStandartWaveType,
                        PrintDate = x.Key.PrintDate,
                        BlankKind = x.Key.BlankKind,
                        Count = x.Select(n => n).Count(),
                        Numbers = String.Join(", ", x.Select(n => n)),
                        Status = (PrintStatus)x.Key.Status
                    })
                    .ToArray());
        }

        /// <summary>
        /// Установить статус печати (бланк в брак)
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public async Task SetStatusReject(Guid sessionId)
        {
            await SetNumbersStatus(DboPrintStatus.Rejected, sessionId);
        }

        /// <summary>
        /// Установить статус печати (бланк успешно напечатан)
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public async Task SetStatusSuccess(Guid sessionId)
        {
            await SetNumbersStatus(DboPrintStatus.Success, sessionId);
        }

        /// <summary>
        /// Returns a one-element array for the active key, or an empty array when none exists.
        /// Available counts subtract both the IsPrinted flag and the registry list, which is read
        /// before the database call.
        /// </summary>
        public async Task<Dbo2NumbersInfo[]> GetNumbersInfo()
        {
            var printed = _registryService.ReadNumbers();

            return await _scanDb.ExecuteAsync(async t =>
            {
                var key = await t.Dbo2Key.Where(x => x.IsDeleted == false).FirstOrDefaultAsync();
                if (key == null) return Array.Empty<Dbo2NumbersInfo>();
                var nums = await t.Dbo2Numbers.Where(x => x.Dbo2KeyId == key.Id).ToListAsync();

                return new Dbo2NumbersInfo[]
                {
                    new Dbo2NumbersInfo()
                    {
                        AvalibleStandart = nums?.Where(x => x.BlankKind == BlankKind.Standart && !printed.Contains(x.Number) && !x.IsPrinted).Count(),
                        TotalStandart = nums?.Where(x => x.BlankKind == BlankKind.Standart).Count(),
                        AvalibleChine = nums?.Where(x => x.BlankKind == BlankKind.Chine && !printed.Contains(x.Number) && !x.IsPrinted).Count(),
                        TotalChine = nums?.Where(x => x.BlankKind == BlankKind.Chine).Count()
                    }
                };
            });
        }
    }
}
