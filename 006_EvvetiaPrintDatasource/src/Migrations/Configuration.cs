/*
 * Configures Entity Framework migrations for EFDbContext and fills its region, subject, wave and
 * exam tables from the schedule manager. Seed calls UpdateDictionaries, which resolves the
 * schedule manager and mapper through the service locator and maps and sorts the four lists. It
 * then either bulk-inserts them into empty storage or inserts only the rows the equality comparers
 * find missing.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using AutoMapper;
using CommonServiceLocator;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Helpers;
using Scheduler.Core;

namespace Evvetia.Print.Datasource.Migrations
{
    public sealed class Configuration : DbMigrationsConfiguration<EFDbContext>
    {
        /// <summary>
        /// Static, so after one completed pass, later Seed calls in the same process do nothing. It
        /// is set only after saving, so a pass that throws runs again next time.
        /// </summary>
        private static bool _seedAlreadyCalled;

        public Configuration()
        {
            // Model changes apply without explicit migration classes, and the next setting lets
            // those changes drop columns or tables.
            AutomaticMigrationsEnabled = true;
            AutomaticMigrationDataLossAllowed = true;
            ContextKey = "Evvetia.Print.Datasource.Migrations.Configuration";
            SetHistoryContextFactory(MySql.Data.Entity.MySqlProviderInvariantName.ProviderName, (connection, schema) => new PrintHistoryContext(connection, schema));
        }

        protected override void Seed(EFDbContext context)
        {
            UpdateDictionaries(context);
        }

        private void UpdateDictionaries(EFDbContext context)
        {
            if (_seedAlreadyCalled) return;
            
            var scheduleManager = ServiceLocator.Current.GetInstance<IScheduleManager>();
            var mapper = ServiceLocator.Current.GetInstance<IMapper>();
            var webRegionData = mapper.Map<Region[]>(scheduleManager.GetRegions()).OrderBy(r => r.RegionCode).ToList();
            var webSubject = mapper.Map<Subject[]>(scheduleManager.GetSubjects()).OrderBy(s => s.SubjectCode).ToList();
            var webWaves = mapper.Map<Wave[]>(scheduleManager.GetWaves()).OrderBy(w => w.WaveCode).ToList();
            var webExams = mapper.Map<Exam[]>(scheduleManager.GetExams()).OrderBy(e => e.WaveCode).ThenBy(e => e.ExamDate).ThenBy(e => e.SubjectCode).ToList();
            
            // Storage counts as empty only when all four tables are empty. Otherwise every table
            // goes through comparison, which still inserts every row into any table that happens
            // to be empty.
            var isStorageEmpty = !context.Region.Any() 
                              && !context.Subject.Any() 
                              && !context.Waves.Any() 
                              && !context.Exams.Any();
            
            if (isStorageEmpty)
            {
                context.Region.AddRange(webRegionData);
                context.Subject.AddRange(webSubject);
                context.Waves.AddRange(webWaves);
                context.Exams.AddRange(webExams);
                context.SaveChanges();
            }
            else
            {
                var storageRegionData = context.Region.OrderBy(r => r.RegionCode).ToList();
                // Except keeps source rows that have no comparer match in storage, and it also
                // removes duplicates among those source rows.
                var newRegionData = webRegionData.Except(storageRegionData, new RegionEqualityComparer()).ToList();
                if (newRegionData.Any()) context.Region.AddRange(newRegionData);

                var storageSubject = context.Subject.OrderBy(s => s.SubjectCode).ToList();
                var newSubject = webSubject.Except(storageSubject, new SubjectEqualityComparer()).ToList();
                if (newSubject.Any()) context.Subject.AddRange(newSubject);

                var storageWaves = context.Waves.OrderBy(w => w.WaveCode).ToList();
                var newWaves = webWaves.Except(storageWaves, new WaveEqualityComparer()).ToList();
                if (newWaves.Any()) context.Waves.AddRange(newWaves);

                var storageExams = context.Exams.OrderBy(s => s.WaveCode)
                    .ThenBy(s => s.ExamDate)
                    .ThenBy(s => s.SubjectCode)
                    .ToList();
                var newExams = webExams.Except(storageExams, new ExamScheduleEqualityComparer()).ToList();
                // New exams are numbered after the highest stored id, in wave, date, subject
                // order. A stored maximum of 40 and two new exams gives them 41 and 42; with no
                // stored exams, numbering starts at 1.
                var maxId = storageExams.Any() ? storageExams.Max(x => x.ExamGlobalId) : 0;
                newExams.ForEach(x => x.ExamGlobalId = ++maxId);   

                if (newExams.Any()) context.Exams.AddRange(newExams);

                context.SaveChanges();
            }
            
            _seedAlreadyCalled = true;
        }
    }
}
