/*
 * Creates the ScanDb database when absent and fills or tops up its region, subject, wave and exam
 * schedule tables from the schedule manager. Each run maps all four source lists to entities, then
 * either bulk-inserts them into empty tables or adds only the entries the comparers find missing,
 * saving once. A per-instance flag stops repeat runs after a success.
 */
using System;
using System.Data.Entity;
using System.Linq;
using AutoMapper;
using Scanner.Core.DbModel;
using Scanner.Core.Entities;
using Scanner.Engine.Helpers;
using Scheduler.Core;
using Evvetia.Common.Infrastructure;

namespace Scanner.Engine.DbInitializer
{
    public sealed class ScanDbInitializer : CreateDatabaseIfNotExists<ScanDb>
    {
        /// <summary>
        /// Set only after a successful update; a failed run leaves it false so a later call
        /// retries.
        /// </summary>
        private bool _seedAlreadyCalled;
        private readonly IScheduleManager _scheduleManager;
        private readonly IMapper _mapper;
        private readonly ILogger _logger;

        public ScanDbInitializer(IScheduleManager scheduleManager, IMapper mapper, ILogger logger)
        {
            _scheduleManager = scheduleManager;
            _mapper = mapper;
            _logger = logger;
        }

        public override void InitializeDatabase(ScanDb context)
        {
            // On a new database the base class also calls Seed, so the explicit call that follows
            // returns early through the flag.
            base.InitializeDatabase(context);
            Seed(context);
        }

        protected override void Seed(ScanDb context)
        {
            UpdateDictionaries(context);
        }


        private void UpdateDictionaries(ScanDb context)
        {
            if (_seedAlreadyCalled)
            {
                return;
            }

            try
            {
                // Sources are sorted by code, and schedules by wave, date and subject, so inserts
                // follow that order.
                var regions = _mapper.Map<Region[]>(_scheduleManager.GetRegions().OrderBy(r => r.RegionCode));
                var subjects = _mapper.Map<Subject[]>(_scheduleManager.GetSubjects().OrderBy(s => s.SubjectCode));
                var waves = _mapper.Map<Wave[]>(_scheduleManager.GetWaves().OrderBy(w => w.WaveCode));
                var schedules = _mapper.Map<ExamSchedule[]>(
                    _scheduleManager.GetExams()
                        .OrderBy(i => i.WaveCode)
                        .ThenBy(i => i.ExamDate)
                        .ThenBy(i => i.SubjectCode));

                // Bulk insert happens only when all four tables are empty. If any table has rows,
                // each table goes through the merge instead; for example, an empty Waves table
                // then receives every wave, because Except runs against an empty list.
                if (!context.Regions.Any() &&
                    !context.Waves.Any() &&
                    !context.Subjects.Any() &&
                    !context.Schedules.Any())
                {
                    context.Regions.AddRange(regions);
                    context.Waves.AddRange(waves);
                    context.Subjects.AddRange(subjects);
                    context.Schedules.AddRange(schedules);

                    context.SaveChanges();
                }
                else
                {
                    var regionsExist = context.Regions.OrderBy(r => r.Id).ToList();
                    // Except keeps source items with no match under the comparer and also drops
                    // duplicates within the source.
                    var regionNew = regions.Except(regionsExist, new RegionEqualityComparer()).ToList();
                    if (regionNew.Any())
                        context.Regions.AddRange(regionNew);

                    var subjectsExist = context.Subjects.OrderBy(s => s.Id).ToList();
                    var subjectNew = subjects.Except(subjectsExist, new SubjectEqualityComparer()).ToList();
                    if (subjectNew.Any())
                        context.Subjects.AddRange(subjectNew);

                    var wavesExist = context.Waves.OrderBy(w => w.Id).ToList();
                    var wavesNew = waves.Except(wavesExist, new WaveEqualityComparer()).ToList();
                    if (wavesNew.Any())
                        context.Waves.AddRange(wavesNew);

                    var schedulesExist = context.Schedules.OrderBy(s => s.WaveId)
                        .ThenBy(s => s.Date)
                        .ThenBy(s => s.SubjectId).ToList();
                    var schedulesNew = schedules.Except(schedulesExist, new ExamScheduleEqualityComparer()).ToList();
                    if (schedulesNew.Any())
                        context.Schedules.AddRange(schedulesNew);

                    context.SaveChanges();
                }

                _seedAlreadyCalled = true;
            }
            catch (Exception e)
            {
                // The error is logged and rethrown, so initialization fails for the caller.
                _logger.Error("Ошибка заполнения справочников БД.", e);
                throw;
            }
        }
    }
}
