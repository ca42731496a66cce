using System;
using System.Linq;
using AutoMapper;
using Scanner.Core.DbModel;
using Scanner.Engine.Data;
using Scanner.Engine.DbInitializer;
using Scanner.Engine.Dto;
using Scanner.Engine.Mappings;
using Scanner.Engine.Services;
using Scheduler;
using Scheduler.Oge;

namespace ScannerExample
{
    /// <summary>
    /// Creates the scan database from the OGE schedule, then keeps a readiness checklist and a
    /// key password for the first exam of the schedule.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            var logger = new Logger.Logger.Logger();
            // The profiles of Scanner.Engine.Mappings (AddMaps would also look at the WPF types,
            // which do not load under Mono).
            var mapper = new MapperConfiguration(c => c.AddProfiles(typeof(SchedulerProfile).Assembly.GetTypes()
                .Where(t => t.Namespace == typeof(SchedulerProfile).Namespace && typeof(Profile).IsAssignableFrom(t))
                .Select(t => (Profile)Activator.CreateInstance(t, true)))).CreateMapper();
            var schedule = new ScheduleManager(new RegionSourceOge(), new WaveSourceOge(), new SubjectSourceOge(), new ExamSourceOge());

            // 1. The database and its reference lists (regions, waves, subjects, exams).
            new ScanDbInitializer(schedule, mapper, logger).InitializeDatabase(new ScanDb());
            var db = new ScanDbWrapper();
            var first = db.Execute(c => c.Schedules.OrderBy(s => s.Date).First());
            var subject = db.Execute(c => c.Subjects.Find(first.SubjectId));
            Console.WriteLine($"Регионов: {db.Execute(c => c.Regions.Count())}, экзаменов: {db.Execute(c => c.Schedules.Count())}");

            // 2. Readiness checklist of an exam on that date.
            var exam = new ExamView { Id = Guid.NewGuid(), ExamDate = first.Date, Subject = mapper.Map<Subject>(subject) };
            var checks = new CheckRequirementsService(db, logger, mapper);
            checks.LoadCheckList(exam).Wait();
            checks.SetScanner(exam, "Scanner 1").Wait();
            var list = checks.SetDateTimeChecked(exam, true).Result;
            Console.WriteLine($"{exam.SubjectName} {exam.ExamDate:dd.MM.yyyy}: сканер {list.ScannerName}, дата проверена {list.SystemDateTimeChecked}");

            // 3. Key password of the exam date.
            var passwords = new KeyPasswordService(logger, db, mapper);
            passwords.SetPassword(first.Date, "abc123").Wait();
            Console.WriteLine($"Пароль ABC123 подходит: {passwords.HasPassword(first.Date, "Abc123").Result}");
        }
    }
}
