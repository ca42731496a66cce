/*
 * Integration tests for the print datasource, run against a real database. PrintDbFixture
 * registers the services the seed needs, drops any existing print database and runs the migrating
 * initializer. DatasourceTests then drive the repositories through a PrintDbWrapper that reports
 * to the fixture's RecordingLogger. All facts share one database, so each fact uses its own keys
 * (exam ids 501 and 502, global ids 601 and 602) or restores the dictionary rows it removes.
 * Failures are detected by growth of the logger's Errors list, because the wrapper returns
 * defaults instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using Autofac;
using AutoMapper;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Print.Datasource;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.DbContext;
using Evvetia.Print.Datasource.Enum;
using Evvetia.Print.Datasource.Loggers;
using Evvetia.Print.Datasource.Migrations;
using Evvetia.Print.Datasource.Repository;
using Scheduler;
using Scheduler.Core;
using Scheduler.Oge;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Drops the print database (its name is computed by ConnectionStringBuilder), then creates,
	/// migrates and seeds it on MariaDB the way the program does at start.
	/// </summary>
	public class PrintDbFixture
	{
		/// <summary>
		/// Shared by every wrapper the facts create. The failure tests compare its Errors count
		/// before and after a call, so they must never assume the list starts empty.
		/// </summary>
		public readonly RecordingLogger Logger = new RecordingLogger();

		/// <summary>
		/// xUnit builds a class fixture once for DatasourceTests, so the database is dropped,
		/// rebuilt and seeded once and then shared by all of its facts.
		/// </summary>
		public PrintDbFixture()
		{
			// The registrations the seed resolves through ServiceLocator, as 008's Program makes them.
			AutofacBuilder.OnInit += builder =>
			{
				// AddMaps with an assembly name scans that assembly for AutoMapper profiles; the
				// resulting mapper is registered as a single instance.
				IMapper mapper = new MapperConfiguration(cfg => cfg.AddMaps("Evvetia.Print.Datasource")).CreateMapper();
				builder.RegisterInstance(mapper);
				builder.RegisterType<ExamSourceOge>().As<IExamSource>();
				builder.RegisterType<RegionSourceOge>().As<IRegionSource>();
				builder.RegisterType<SubjectSourceOge>().As<ISubjectSource>();
				builder.RegisterType<WaveSourceOge>().As<IWaveSource>();
				// SingleInstance makes every resolution during the seed share one ScheduleManager.
				// The four Oge sources use Autofac's default and get a new instance per
				// resolution.
				builder.RegisterType<ScheduleManager>().As<IScheduleManager>().SingleInstance();
			};
			AutofacBuilder.Init();

			// Dropping the database first means the migrator starts from empty. The first fact
			// relies on this when it expects exactly the three listed migrations.
			using (var context = new EFDbContext(ConnectionStringBuilder.Build()))
			{
				if (context.Database.Exists())
					context.Database.Delete();
			}
			Start();
		}

		/// <summary>Database start-up as 007's Configurator.InitDb runs it.</summary>
		public void Start()
		{
			// The seed runs once per process; each start here stands for a new process.
			typeof(Configuration).GetField("_seedAlreadyCalled", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			// Database.SetInitializer registers the initializer for every later EFDbContext.
			// Calling InitializeDatabase directly runs the migrations and the seed now, not on the
			// context's first query.
			var database = new CustomMigrateDatabaseToLatestVersion();
			Database.SetInitializer(database);
			database.InitializeDatabase(new EFDbContext(ConnectionStringBuilder.Build()));
		}
	}

	/// <summary>
	/// xUnit makes a new instance for each fact, and the order of facts is not fixed. Each fact
	/// therefore asserts only on rows it made itself or on counts that
	/// SecondStartAddsOnlyTheMissingDictionaryRows restores.
	/// </summary>
	public class DatasourceTests : IClassFixture<PrintDbFixture>
	{
		private readonly PrintDbFixture _fixture;
		private readonly PrintDbWrapper _db;

		public DatasourceTests(PrintDbFixture fixture)
		{
			_fixture = fixture;
			// Each fact gets a fresh wrapper, but all of them report to the same fixture logger.
			_db = new PrintDbWrapper(fixture.Logger);
		}

		[Fact]
		public void DatabaseIsMigratedFromEmptyAndSeededWithTheSchedule()
		{
			// The applied migration ids are sorted so the comparison does not depend on the order
			// the migrator returns them. Their timestamp prefixes make ordinal order the same as
			// the order they were applied.
			Assert.Equal(new[] { "202110051015515_initialize", "202111212037361_UpdateScheduleCore", "202112012126085_AddPrintStatusDate" },
				new System.Data.Entity.Migrations.DbMigrator(new Configuration()).GetDatabaseMigrations().OrderBy(m => m));

			// The region count holds whichever of this fact and the re-seed fact runs first,
			// because the re-seed puts the removed region back.
			Assert.Equal(32, _db.Execute(c => c.Region.Count()));
			Assert.Equal("Москва", new RegionRepository(_db).Get(77).RegionName);
			Assert.Equal(3, _db.Execute(c => c.Waves.Count()));
			var english = _db.Execute(c => c.Subject.Single(s => s.SubjectCode == 9));
			// Comparing tuples checks both enum values in one assertion and reports both when one
			// differs.
			Assert.Equal((Scheduler.Core.Enums.SubjectType.LanguageCodeMei, Scheduler.Core.Enums.BlankSetType.L), (english.SubjectType, english.BlankSetType));
			var exams = new ExamRepository(_db).GetAllExams();
			// Distinct global ids are counted rather than rows, so an exam listed twice would not
			// raise the count.
			Assert.Equal(24, exams.Select(e => e.ExamGlobalId).Distinct().Count());
			Assert.Contains(exams, e => e.WaveCode == 1 && e.SubjectCode == 2 && e.ExamDate == "21.04.2027");
		}

		[Fact]
		public void SecondStartAddsOnlyTheMissingDictionaryRows()
		{
			// Both removals go into one unit of work and are saved together before the restart.
			_db.Execute(c =>
			{
				c.Region.Remove(c.Region.Single(r => r.RegionCode == 77));
				c.Exams.Remove(c.Exams.Single(e => e.WaveCode == 1 && e.SubjectCode == 2 && e.ExamDate == "21.04.2027"));
			});
			// Start clears the static seed flag and runs the initializer again. The seed must add
			// back only the missing region and exam, leaving the counts at 32 and 24 rather than
			// doubling them.
			_fixture.Start();

			Assert.Equal(32, _db.Execute(c => c.Region.Count()));
			Assert.Equal(24, _db.Execute(c => c.Exams.Count()));
			var readded = _db.Execute(c => c.Exams.Single(e => e.WaveCode == 1 && e.SubjectCode == 2 && e.ExamDate == "21.04.2027"));
			// The re-added exam must hold the largest ExamGlobalId in the table, that is, it is
			// inserted after the rows that were never removed.
			Assert.Equal(_db.Execute(c => c.Exams.Max(e => e.ExamGlobalId)), readded.ExamGlobalId);
		}

		[Fact]
		public void ExamIsSavedWithItsAuditoriumReadBackWithItsGraphAndDeletedWithItsDocuments()
		{
			var repository = new ExamInfoRepository(_db);
			// 501 is the value Delete is later called with. The next fact uses 502, so the rows of
			// the two facts never mix.
			var exam = new ExamInfo(2, 9, 501) { AppVersion = "1.0" };
			exam.AuditoriumInfo = new AuditoriumInfo { ExamInfoId = exam.Key, RegionCode = 77, StationCode = 1234, AuditoriumCode = 12, Source = SourceType.Cd };
			// Update stores the exam and its auditorium first, because the package and the printed
			// document both point to the exam by its Key.
			repository.Update(exam);
			// AddPackage returns the exam with its packages. The stored package's Key is then set
			// on the printing to link it to that package.
			var package = repository.AddPackage(exam, new Package { PackageFileName = "0001.zip", RegionCode = 77, SubjectCode = 9 }).Packages.Single();
			var document = new PrintedDocument(ActionEnum.PrintEvvetia) { PrinterName = "PDF" };
			document.Printings.Add(new PrintDocumentInfo("PDF", 1) { DocumentName = "КИМ 0001", PrintDocumentStatus = PrintDocumentStatus.Success, PackageId = package.Key });
			repository.AddPrintedDocument(exam, document);

			// GetAll must load the whole graph: the auditorium, the printed documents and their
			// printings, all read from the stored rows.
			var stored = repository.GetAll().Single(e => e.Key == exam.Key);
			Assert.Equal((77, 1234, 12, SourceType.Cd), (stored.AuditoriumInfo.RegionCode, stored.AuditoriumInfo.StationCode, stored.AuditoriumInfo.AuditoriumCode, stored.AuditoriumInfo.Source));
			Assert.Equal("КИМ 0001", stored.PrintedDocuments.Single().Printings.Single().DocumentName);
			// A document added with ActionEnum.PrintEvvetia makes the exam appear among the
			// processed ones.
			Assert.Contains(repository.GetEvvetiaProcessedPrintedDocument(), e => e.Key == exam.Key);

			// Delete takes the same 501 and must remove the exam's printed documents, their
			// printings and its packages; the next three assertions check each table.
			repository.Delete(501);

			Assert.DoesNotContain(repository.GetAll(), e => e.Key == exam.Key);
			Assert.False(_db.Execute(c => c.PrintedDocuments.Any(p => p.ExamInfoId == exam.Key)));
			Assert.False(_db.Execute(c => c.PrintDocumentInfos.Any(p => p.PrintedDocument_Key == document.Key)));
			Assert.False(_db.Execute(c => c.Packages.Any(p => p.ExamInfoId == exam.Key)));
		}

		[Fact]
		public void NewPrintingOfAStoredDocumentIsJournaledWithoutCopyingItsPackageOrDocument()
		{
			var repository = new ExamInfoRepository(_db);
			var exam = new ExamInfo(2, 9, 502) { AppVersion = "1.0" };
			repository.Update(exam);
			var package = repository.AddPackage(exam, new Package { PackageFileName = "0002.zip", RegionCode = 77, SubjectCode = 9 }).Packages.Single();
			// AddPrintedDocument returns the exam's documents, and Single picks the only one this
			// exam has.
			var document = repository.AddPrintedDocument(exam, new PrintedDocument(ActionEnum.PrintEvvetia) { PrinterName = "PDF" }).Single();

			try
			{
				// The new printing refers to the package and document already stored, not to
				// copies. The package count below must stay at 1, so AddOrUpdate may not insert
				// the package a second time.
				var documents = new PrintDocumentInfoRepository(_db).AddOrUpdate(exam,
					new PrintDocumentInfo("PDF", 2) { DocumentName = "КИМ 0002", PrintedDocument = document, Package = package });

				Assert.Equal("0002.zip", documents.Single().Printings.Single().Package.PackageFileName);
				Assert.Equal(1, _db.Execute(c => c.Packages.Count(p => p.ExamInfoId == exam.Key)));
			}
			finally
			{
				// An exam without an auditorium would stop a later region change (ClientCoreTests).
				repository.Delete(502);
			}
		}

		[Fact]
		public void ActionJournalEntryIsStoredAndFoundByItsAction()
		{
			var repository = new LoggerLournalRepository(_db);
			// The test never sets HostName; its last assertion requires that Set or Add fill it
			// in.
			repository.Add(LoggerLournal.Set(ActionEnum.StationInfoOkBtnClick, "Код ППЭ 1234"));

			var entry = repository.Get(ActionEnum.StationInfoOkBtnClick);

			Assert.Equal("Код ППЭ 1234", entry.Content);
			Assert.Equal(ActionEnum.StationInfoOkBtnClick, entry.Action);
			Assert.False(string.IsNullOrEmpty(entry.HostName));
		}

		[Fact]
		public void StationInfoIsKeptInOneRowAndLocked()
		{
			var repository = new StationInfoRepository(_db);
			// The second Set call changes the station code and position. The single-row count
			// below shows it overwrites the first row instead of adding another.
			repository.Set(77, 1, 1234, 2);
			repository.Set(77, 1, 1235, 3);

			Assert.False(repository.Get().IsLocked);
			// SetLock returns the updated entity. Get is read again afterwards to confirm the lock
			// was saved, not only set in memory.
			Assert.True(repository.SetLock().IsLocked);

			var station = repository.Get();
			Assert.Equal((1235, 3, true), (station.StationCode, station.PositionNumber, station.IsLocked));
			Assert.Equal(1, _db.Execute(c => c.StationInfo.Count()));
		}

		[Fact]
		public void UnitOfWorkSavesTheChangeItMade()
		{
			// The Action overload of Execute has to save the change itself, because nothing else
			// calls SaveChanges before the repository reads it back.
			_db.Execute(c => { c.AdditionalPrintInfos.Add(new AdditionalPrintInfo { ExamGlobalId = 601, ParticipantsCount = 3 }); });

			Assert.Equal(3, new AdditionalPrintInfoRepository(_db).Get(601).Single().ParticipantsCount);
		}

		[Fact]
		public void FailedUnitOfWorkIsLoggedAndGivesDefault()
		{
			// The logger is shared, so the count is captured first and only an increase is
			// asserted.
			var errors = _fixture.Logger.Errors.Count;
			// The exam was never saved, so the document's foreign key fails on save.
			var documents = new ExamInfoRepository(_db).AddPrintedDocument(new ExamInfo(), new PrintedDocument(ActionEnum.PrintEvvetia));

			// The failed save comes back as null instead of an exception; the logged exception is
			// the only sign of the failure.
			Assert.Null(documents);
			Assert.True(_fixture.Logger.Errors.Count > errors);
		}

		[Fact]
		public void FailedTransactionIsRolledBack()
		{
			// SaveChanges runs inside the transaction before the throw. The fact shows that the
			// already saved row is rolled back and that the exception is logged rather than passed
			// to the caller.
			_db.ExecuteTransaction(c =>
			{
				c.AdditionalPrintInfos.Add(new AdditionalPrintInfo { ExamGlobalId = 602 });
				c.SaveChanges();
				throw new InvalidOperationException("отмена");
			});

			Assert.Empty(new AdditionalPrintInfoRepository(_db).Get(602));
			Assert.Contains(_fixture.Logger.Errors, e => e.Message == "отмена");
		}
	}

	/// <summary>
	/// Only the overloads that take an Exception record anything; message-only calls, state calls
	/// and Info or Debug output are discarded, and GetLogPath returns null.
	/// </summary>
	public class RecordingLogger : ILogger
	{
		public readonly List<Exception> Errors = new List<Exception>();
		public void Info(string message) { }
		public void Info(string format, params object[] args) { }
		public void Debug(string message) { }
		public void Error(string message) { }
		public void Error(Exception ex) => Errors.Add(ex);
		public void Error(Exception ex, bool expected) => Errors.Add(ex);
		public void Error(string message, bool expected) { }
		public void Error(string message, Exception ex) => Errors.Add(ex);
		public void LoggerState(object sender, string method) { }
		public void LoggerState(string sender, string text, bool state) { }
		public void LoggerState(object sender, string method, bool state, string description) { }
		public string GetLogPath() => null;
	}
}
