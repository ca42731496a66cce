/*
 * Runs the OGE print client's core against the migrated print database, from key and package
 * loading through printing and confirming variants to the wizard windows. The fixture registers
 * the services with AutofacBuilder, sets the static configuration and migrates the database once
 * for the class. Each test then makes a fresh current exam with NewCurrentExam and works through
 * the static Events, AppConfigContainer and AutofacBuilder, so all tests share one database and
 * one set of static state. The window tests show real Windows Forms, pump messages with
 * Application.DoEvents, find controls by caption through Descendants and answer modal windows
 * through Answer's timer. Printing goes to the CUPS printer named "PDF".
 */
using System;
using System.Data.Entity;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using AutoMapper;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Configurations;
using Evvetia.Common.Entitis;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Common.WMI;
using Evvetia.Creator;
using Evvetia.Creator.FullPackages;
using Evvetia.Creator.ReadWriteCryptoEvvetia;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Crypto.Interfaces;
using Evvetia.Crypto.Rsa;
using Evvetia.Crypto.Rsa.Helpers;
using Evvetia.Entities.Entity;
using Evvetia.Entities.Packages;
using Evvetia.Print.Client.Core;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.KeyFullPackageValidators;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Core.PrinterControllers;
using Evvetia.Print.Client.Core.Interfaces.Reports;
using Evvetia.Print.Client.Core.MappersProfile;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Services.EvvetiaManager;
using Evvetia.Print.Client.Core.Services.MessageConstructor;
using Evvetia.Print.Client.Core.Services.RegionSourceManagers;
using Evvetia.Print.Client.Core.Wizard;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Client.Core.Wizard.MVP;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Client.Core.Wizard.View;
using Evvetia.Print.Client.Oge.Services;
using Evvetia.Print.Datasource;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.DbContext;
using Evvetia.Print.Datasource.Enum;
using Evvetia.Print.Datasource.Migrations;
using Evvetia.Print.Datasource.Repository;
using Evvetia.Serializer.Serializer;
using Evvetia.Serializer.Serializer.SerializeFormatters;
using Evvetia.ValidationMessage.Enums;
using Scheduler;
using Scheduler.Core;
using Scheduler.Oge;
using Tests.Helpers;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The services of part 005 in a container as the OGE program registers them, on the migrated
	/// print database.
	/// </summary>
	public class ClientCoreFixture
	{
		/// <summary>
		/// One logger serves the container and the hand-built OgeEvvetiaManager instances, so a
		/// test can search Errors for anything logged by any of them.
		/// </summary>
		public readonly RecordingLogger Logger = new RecordingLogger();

		public ClientCoreFixture()
		{
			AutofacBuilder.OnInit += builder =>
			{
				builder.RegisterInstance(Logger).As<ILogger>();
				// CreateMapper returns IMapper, so RegisterInstance registers the mapper under
				// IMapper, which the OgeEvvetiaManager registration and the tests resolve. It
				// holds the profiles of the Evvetia.Print.Datasource assembly plus
				// ExamTypeProfile.
				builder.RegisterInstance(new MapperConfiguration(cfg =>
				{
					cfg.AddMaps("Evvetia.Print.Datasource");
					cfg.AddProfile<ExamTypeProfile>();
				}).CreateMapper());
				builder.RegisterType<ExamSourceOge>().As<IExamSource>();
				builder.RegisterType<RegionSourceOge>().As<IRegionSource>();
				builder.RegisterType<SubjectSourceOge>().As<ISubjectSource>();
				builder.RegisterType<WaveSourceOge>().As<IWaveSource>();
				builder.RegisterType<ScheduleManager>().As<IScheduleManager>().SingleInstance();
				// The database wrapper and the repositories are single instances, so a repository
				// a test gets from AutofacBuilder.Get is the same object the services use.
				builder.RegisterType<PrintDbWrapper>().SingleInstance();
				builder.RegisterType<ExamInfoRepository>().SingleInstance();
				builder.RegisterType<ExamRepository>().SingleInstance();
				builder.RegisterType<SubjectRepository>().SingleInstance();
				builder.RegisterType<WaveRepository>().SingleInstance();
				builder.RegisterType<RegionRepository>().SingleInstance();
				builder.RegisterType<PrintDocumentInfoRepository>().SingleInstance();
				builder.RegisterType<LoggerLournalRepository>().SingleInstance();
				builder.RegisterType<AdditionalPrintInfoRepository>().SingleInstance();
				builder.RegisterType<StationInfoRepository>().SingleInstance();
				builder.RegisterType<OgeAppTitle>().As<IAppTitle>().SingleInstance();
				builder.RegisterType<WmiService>().SingleInstance().As<IWmiService>().WithParameter("withUsb", true);
				builder.RegisterType<PrinterConfiguration>().SingleInstance().As<IPrinterConfiguration>();
				builder.RegisterType<Configurator>().SingleInstance().As<IConfigurator>();
				builder.RegisterInstance(new CryptoSerializer(new SerializeFormatterOge())).As<IBSerializer>();
				builder.RegisterType<FullPackageCreator>().SingleInstance().As<IFullPackageCreator>();
				builder.RegisterType<FullPackageValidatorOge20>().As<IKeyFullPackageValidator>();
				builder.RegisterType<ApplicationMessage>().SingleInstance().As<IApplicationMessage>();
				builder.RegisterType<FullPackageManagerOge>().SingleInstance().As<IFullPackageManager>();
				builder.RegisterInstance(new RsaCryptoService(new CryptoHelper())).As<ICryptoService>();
				builder.RegisterType<EvvetiaCreator>().SingleInstance().As<IEvvetiaCreator>();
				builder.RegisterType<OgeUIManager>().SingleInstance().As<IUIManager>();
				builder.RegisterType<App>().SingleInstance().As<IApp>();
				builder.RegisterType<WMIEvents>().SingleInstance().As<IWMIEvents>();
				builder.RegisterType<RegionSourceOge20Manager>().As<IRegionSourceManager>().SingleInstance();
				// The manager is built by hand: the mapper, crypto service, full package manager,
				// subject repository and serializer come from the container, while the fixture's
				// Logger and a DemoEvvetiaResourceService are passed in directly.
				builder.Register(c => new OgeEvvetiaManager(new CryptoEvvetiaCreator(), c.Resolve<IMapper>(), c.Resolve<ICryptoService>(), new EvvetiaCreator(),
					c.Resolve<IFullPackageManager>(), c.Resolve<SubjectRepository>(), Logger, null, new DemoEvvetiaResourceService(), c.Resolve<IBSerializer>()))
					.As<IEvvetiaManager>().SingleInstance();
				builder.RegisterType<PrinterService>().SingleInstance().As<IPrinterService>();
				builder.RegisterType<EvvetiaWindowView>().As<IEvvetiaWindowView>();
				builder.RegisterType<EvvetiaWindowPresenter>();
				// The OGE program's wording and protocol templates (internal to 008), registered as it does.
				var oge = typeof(DemoEvvetiaResourceService).Assembly;
				// These classes are reached by name through reflection. If a name does not match,
				// GetType gives null and this registration fails, which stops the whole fixture.
				builder.RegisterType(oge.GetType("Evvetia.Print.Client.Oge.UiSettings.CheckRequirementsUiManager")).As<ICheckRequirementsUiManager>();
				builder.RegisterType(oge.GetType("Evvetia.Print.Client.Oge.Reports.Protocol0101Source")).As<IProtocol0101Source>();
				builder.RegisterType(oge.GetType("Evvetia.Print.Client.Oge.Reports.Protocol23Source")).As<IProtocol23Source>();
				builder.RegisterType(oge.GetType("Evvetia.Print.Client.Oge.Reports.Protocol2301Source")).As<IProtocol2301Source>();
			};
			// A configuration item that is already set is kept. Only a missing one is replaced by
			// an OGE one.
			ConfigurationService.ConfigurationItem = ConfigurationService.ConfigurationItem ?? new ConfigurationItem { ExamType = Scheduler.Core.Enums.ExamType.Oge };
			AutofacBuilder.Init();
			// The migrating initializer is set for later contexts and is also run once here on a
			// context over ConnectionStringBuilder's connection, so the schema and seed data are
			// present before the first test.
			var database = new CustomMigrateDatabaseToLatestVersion();
			Database.SetInitializer(database);
			database.InitializeDatabase(new EFDbContext(ConnectionStringBuilder.Build()));
		}

		/// <summary>A new exam of a seeded OGE exam, saved and made current, printing to CUPS' PDF printer.</summary>
		public ExamInfo NewCurrentExam(int participants = 0, Exam scheduled = null)
		{
			// Without an explicit exam, the first seeded exam whose subject code is not 2 is
			// taken. Every call builds a new ExamInfo, so repeated calls add more stored exams for
			// the same scheduled exam.
			scheduled = scheduled ?? AutofacBuilder.Get<ExamRepository>().GetAllExams().First(e => e.SubjectCode != 2);
			// "PDF" is the CUPS printer that the print tests use and that cupsreject and
			// cupsaccept switch.
			var exam = new ExamInfo(scheduled.WaveCode, scheduled.SubjectCode, scheduled.ExamGlobalId) { ParticipantsCount = participants, SelectedPrinter = "PDF" };
			// Region 77, station 1234 and auditorium 12 are the values that the key tests repeat:
			// a key for 77/1234 is accepted, and one for station 4321 is refused.
			exam.AuditoriumInfo = new AuditoriumInfo { ExamInfoId = exam.Key, RegionCode = 77, StationCode = 1234, AuditoriumCode = 12, PositionNumber = 1, Source = SourceType.Internet };
			Events.SaveAuditoriumInfo(exam);
			return exam;
		}
	}

	/// <summary>
	/// xUnit does not run classes of one collection in parallel. These tests must run one at a time
	/// because the configuration, the current exam and the print queue are static.
	/// </summary>
	[Collection("Static configuration")]
	public class ClientCoreTests : IClassFixture<ClientCoreFixture>
	{
		private readonly ClientCoreFixture _fixture;

		public ClientCoreTests(ClientCoreFixture fixture)
		{
			_fixture = fixture;
		}

		[Fact]
		public void ConfirmedVariantIsCountedOnceAsPrintedAndLowersTheCountStillToPrint()
		{
			_fixture.NewCurrentExam(participants: 3);
			// Three participants with nothing printed yet give three variants still to print.
			Assert.Equal(3, new CdRomUtils(false).NeedToPrintEvvetiaCount);

			// The print controller records the sent copy, the operator confirms it (UIPrintCommon).
			var info = Events.AddOrUpdatePrintDocumentInfo(ActionEnum.Print, "0000001", 1, PrintDocumentStatus.NotConfirmed, ImageType.NotBing, "Не подтвержден");
			// Setting Total before LogPrintDone stands for the operator's confirmation of the
			// copy.
			info.PrintDocumentStatus = PrintDocumentStatus.Total;
			UIPrintCommon.LogPrintDone(info);

			// After one confirmed copy out of three, the count still to print falls from 3 to 2.
			Assert.Equal(new[] { "0000001" }, Events.GetKimsPrintedSuccessfully(true));
			Assert.Contains("0000001", Events.GetKimsPrintedProcessed());
			Assert.Equal(2, Events.GetKimsMaxPackage("0000002"));
			Assert.Equal(2, new CdRomUtils(false).NeedToPrintEvvetiaCount);
		}

		[Fact]
		public void VariantIsSentToThePrinterAndRecordedAsNotConfirmed()
		{
			_fixture.NewCurrentExam();
			// The controller is bound to the "PDF" printer, and InitJob opens a job on it before
			// PrintDocument is called.
			var controller = new PrintEvvetiaController("PDF");
			controller.InitJob("PDF");
			PrintDocumentInfo done = null;
			// Each finished page is logged as a PrintEvvetia action, so GetPrintDocumentInfo below
			// can find variant 0000005.
			controller.OnPageDone += info =>
			{
				Events.LogPrintDone(ActionEnum.PrintEvvetia, info);
				return true;
			};
			controller.OnPrintComplete += (info, breakByUser) => done = info;

			// The variant number "0000005" and the registration number "R5" are the values read
			// back in the asserts below.
			controller.PrintDocument(Evvetia.Print.PdfHelper.PdfHelper.CreateEmpryDocument(false), "0000005", Guid.NewGuid().ToString(), 1, "value", "hash", null, "R5");

			Assert.Equal(PrintDocumentStatus.NotConfirmed, done.PrintDocumentStatus);
			Assert.Equal("R5", Events.GetPrintDocumentInfo(ActionEnum.PrintEvvetia, "0000005").BlankRegistrationNumber);
			Assert.DoesNotContain(_fixture.Logger.Errors, e => e.Message.Contains("0000005"));

			// A job the printer refuses is reported as an error, not as sent.
			done = null;
			PrintDocumentInfo failed = null;
			controller.OnPrintError += info => failed = info;
			controller.InitJob("PDF");
			// cupsreject makes CUPS refuse new jobs for "PDF". The finally block runs cupsaccept
			// even when PrintDocument throws, because otherwise every later test that prints to
			// "PDF" would fail.
			System.Diagnostics.Process.Start("cupsreject", "PDF").WaitForExit();
			try
			{
				controller.PrintDocument(Evvetia.Print.PdfHelper.PdfHelper.CreateEmpryDocument(false), "0000006", Guid.NewGuid().ToString(), 2, "value", "hash", null, "R6");
			}
			finally
			{
				System.Diagnostics.Process.Start("cupsaccept", "PDF").WaitForExit();
			}

			Assert.Null(done);
			Assert.NotNull(failed);
		}

		[Fact]
		public void InternetPackageIsLoadedAndItsVariantsAreReadWithTheAccessKey()
		{
			var exam = _fixture.NewCurrentExam();
			var manager = AutofacBuilder.Get<IFullPackageManager>();
			// A temporary file is used so that runs do not collide. The package covers region 77
			// and variants 0000001 and 0000002, and it has one package with the single file
			// kim1.dat.
			var source = Path.GetTempFileName();
			File.WriteAllBytes(source, EvvetiaFileWriter.FullPackage(77, exam.SubjectCode, exam.ExamDateDate, new[] { "0000001", "0000002" },
				Tuple.Create(Guid.NewGuid(), 1, PackageType.AvalibleForPrinting, new[] { new PackageEvvetia { FileName = "kim1.dat", Evvetia = new byte[] { 1 } } })));
			// The metadata is read from the source file and then stored with the exam, the way the
			// loading step does it.
			var metadata = manager.ReadFullPackageMetadata(source, true);

			// As PrepareForCheckEMPresenter loads it.
			var target = Path.Combine(manager.FullPackageFolder, Path.GetFileName(source));
			// The package folder may not exist yet, and File.Copy needs the target directory.
			Directory.CreateDirectory(manager.FullPackageFolder);
			File.Copy(source, target, true);
			Events.SetFullPackage(exam, new FullPackage
			{
				ExamInfoId = exam.Key, FullPackageFileName = Path.GetFileName(source), SubjectCode = metadata.SubjectCode,
				ExamDate = metadata.ExamDate, RegionCode = metadata.RegionCode, DataMd5Hash = metadata.Md5Hash, LoadDate = DateTime.Now
			});

			Assert.Equal(target, manager.GetFullPackage(exam));
			// Before any key is loaded, no variants of the package can be read, so the list is
			// empty.
			Assert.Empty(manager.GetEvvetiaFullPackage(exam));

			// The key matches the exam's region 77 and station 1234 and grants variant 0000001. It
			// gives auditorium 12 fifteen participants, which GetMaxParticipantCount then reports.
			var key = new KeyExchangeMetadata
			{
				ExamDate = exam.ExamDateDate, RegionCode = 77, StationCode = 1234,
				KeyExchanges = new[] { new KeyExchange { SubjectCode = exam.SubjectCode, PackageNumbers = new[] { new KeyPackageNumber { EvvetiaNumber = "0000001" } } } },
				AuditoiesInfo = new[] { new KeyAuditoryInfo { SubjectCode = exam.SubjectCode, AuditoryCode = 12, ParticipantCount = 15 } }
			};
			Assert.True(AppConfigContainer.SetKey(AutofacBuilder.Get<IBSerializer>().Serialize(key), "key.dat", true));

			Assert.Equal(KeyLoadStatus.Sucess, AppConfigContainer.IsKeyToDecryptEvvetiaLoad());
			Assert.Equal("0000001", manager.GetKeys().Single().PackageNumbers.Single().EvvetiaNumber);
			Assert.Equal(15, AppConfigContainer.GetMaxParticipantCount());
			Assert.Equal("kim1.dat", manager.GetEvvetiaFullPackage(exam).Single().Item3.Single().FileName);
		}

		[Fact]
		public void KeyForAnotherStationIsRefusedAndNothingIsLoaded()
		{
			var exam = _fixture.NewCurrentExam();
			// Station 4321 differs from the exam's 1234, so SetKey refuses the key with
			// Error_DifferentStation. The file name "other.dat" is still recorded.
			var key = new KeyExchangeMetadata
			{
				ExamDate = exam.ExamDateDate, RegionCode = 77, StationCode = 4321,
				KeyExchanges = new[] { new KeyExchange { SubjectCode = exam.SubjectCode } }
			};

			Assert.False(AppConfigContainer.SetKey(AutofacBuilder.Get<IBSerializer>().Serialize(key), "other.dat", true));
			Assert.Equal(KeyLoadStatus.NotLoad, AppConfigContainer.IsKeyToDecryptEvvetiaLoad());
			Assert.Contains(AppConfigContainer.GetErrors(), x => x.MessageType == ValidatorMessageTypes.Error_DifferentStation);
			Assert.Equal("other.dat", AppConfigContainer.GetKeyFileName());
		}

		[Fact]
		public void VariantsOfTheKeyAreQueuedFromTheDiscFolderAndAMissingOneIsMarked()
		{
			var exam = _fixture.NewCurrentExam();
			// A fresh folder named by a GUID keeps the disc contents of one run apart from
			// another.
			var disc = Path.Combine(Path.GetTempPath(), "disc-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(disc);
			foreach (var number in new[] { "0201", "0202" })
			{
				// Each variant is encrypted with a password, and the hash that Encrypt puts out is
				// written into the variant file beside the encrypted data.
				var plain = EvvetiaFileWriter.Content("<meta/>", new byte[] { 1 });
				var encrypted = EvvetiaFileWriter.Encrypt("пароль", plain, out var hash);
				File.WriteAllBytes(Path.Combine(disc, number + ".dat"), EvvetiaFileWriter.Variant(1, 77, exam.SubjectCode, exam.ExamDateDate, new[] { number }, hash, encrypted));
			}

			// The disc holds only 0201 and 0202. The key below also lists 0203, which has no file,
			// so that variant is queued and marked VariantNotFound.
			File.WriteAllLines(Path.Combine(disc, "index"), new[] { "0201.dat", "0202.dat" });
			// The temporary folder stands in as the disc drive that the read service scans.
			AutofacBuilder.Get<IConfigurator>().CdRom.SetCdRom(new[] { disc });
			var key = new KeyExchangeMetadata
			{
				ExamDate = exam.ExamDateDate, RegionCode = 77, StationCode = 1234,
				KeyExchanges = new[] { new KeyExchange { SubjectCode = exam.SubjectCode, PackageNumbers = new[] { "0201", "0202", "0203" }.Select(n => new KeyPackageNumber { EvvetiaNumber = n }).ToArray() } }
			};
			Assert.True(AppConfigContainer.SetKey(AutofacBuilder.Get<IBSerializer>().Serialize(key), "key.dat", true));
			var manager = new OgeEvvetiaManager(new CryptoEvvetiaCreator(), AutofacBuilder.Get<IMapper>(), AutofacBuilder.Get<ICryptoService>(),
				new EvvetiaCreator(), AutofacBuilder.Get<IFullPackageManager>(), AutofacBuilder.Get<SubjectRepository>(), _fixture.Logger,
				null, null, AutofacBuilder.Get<IBSerializer>());
			// PrintQueue is a process-wide singleton. Clearing it keeps entries left by earlier
			// tests out of the drained list.
			PrintQueue.Instance.Clear();

			var service = new ReactiveReadService(new EnvironmentService(), _fixture.Logger, AutofacBuilder.Get<IApp>(), manager);
			service.Start(3);
			var queued = new List<DataEvvetia>();
			// The queue is drained completely before any assert, so all three entries are
			// collected.
			while (!service.IsEmptyQueue())
				queued.Add(service.GetNextEvvetia());

			// The names are sorted before comparing because the assert does not depend on queue
			// order.
			Assert.Equal(new[] { "0201", "0202", "0203" }, queued.Select(x => x.EvvetiaName).OrderBy(x => x));
			Assert.Equal(Path.Combine(disc, "0202.dat"), queued.Single(x => x.EvvetiaName == "0202").DiskPathEvvetia);
			Assert.True(queued.Single(x => x.EvvetiaName == "0203").VariantNotFound);
			Assert.False(queued.Single(x => x.EvvetiaName == "0201").VariantNotFound);
		}

		[Fact]
		public void OgeVariantPdfIsBuiltFromTheDecryptedVariantWithItsForms()
		{
			var exam = _fixture.NewCurrentExam();
			var blank = Evvetia.Print.PdfHelper.PdfHelper.CreateEmpryDocument(false);
			// The same empty document serves as registration form, answer form 1 and check page.
			// BarcodeR is the value that GetPdfEvvetia gives back as the registration number.
			var meta = new Oge20MetaData
			{
				RegionCode = 77, ExamDate = exam.ExamDateDate, VariantCode = "1", SubjectCode = exam.SubjectCode,
				BlankR = blank, Blank1 = blank, CheckPage = blank,
				BlankNumbers = new[] { new BlankNumbers { EvvetiaNumber = "0000003", BarcodeR = "1234567890123", BarcodeAB = "2234567890123" } }
			};
			var decrypted = EvvetiaFileWriter.Content("<meta/>", EvvetiaFileWriter.Oge20(meta, blank));
			var manager = new OgeEvvetiaManager(new CryptoEvvetiaCreator(), AutofacBuilder.Get<IMapper>(), AutofacBuilder.Get<ICryptoService>(),
				new EvvetiaCreator(), AutofacBuilder.Get<IFullPackageManager>(), AutofacBuilder.Get<SubjectRepository>(), _fixture.Logger,
				null, null, AutofacBuilder.Get<IBSerializer>());

			var pdf = manager.GetPdfEvvetia(decrypted, 1, "0000003", out var registration);

			Assert.Equal("1234567890123", registration);
			// Registration form, answer form 1, one variant page and the check page.
			Assert.Equal(4, Evvetia.Print.PdfHelper.PdfHelper.PdfPageCount(pdf));
			// A variant number that is not in BlankNumbers gives no PDF.
			Assert.Null(manager.GetPdfEvvetia(decrypted, 1, "9999999", out registration));
		}

		[Fact]
		public void StartScreenListsTheStoredExamsToResume()
		{
			// The station record is set to region 77 and station 1234 to match the auditorium that
			// NewCurrentExam stores.
			AutofacBuilder.Get<StationInfoRepository>().Set(77, 1, 1234, 1);
			var exam = _fixture.NewCurrentExam();
			// A saved wizard step marks the exam as one in progress that can be resumed.
			Events.SaveCurrentWizardStep("Evvetia.Print.Client.Core.Wizard.MVP.KeyUploadPresenter");

			using (var form = new Form())
			{
				form.Controls.Add(new SelectExamControl(AutofacBuilder.Get<ExamInfoRepository>(), AutofacBuilder.Get<StationInfoRepository>(),
					AutofacBuilder.Get<IFullPackageManager>()) { Dock = DockStyle.Fill });
				form.Show();
				// DoEvents lets the control load and lay out its exam items before the asserts
				// search them.
				Application.DoEvents();

				Assert.Contains(Descendants(form).OfType<ExamItem>(), x => x.Exam.Key == exam.Key);
				Assert.StartsWith("Станция печати ЭМ ОГЭ", form.Text);
			}
		}

		[Fact]
		public void DeletedExamStaysDeletedWhenAnotherIsResumed()
		{
			AutofacBuilder.Get<StationInfoRepository>().Set(77, 1, 1234, 1);
			// Exams are deleted by their schedule id: two ids no other stored exam has.
			var ids = AutofacBuilder.Get<ExamRepository>().GetAllExams().Where(e => AutofacBuilder.Get<ExamInfoRepository>().GetAll()
				.All(x => x.ExamGlobalId != e.ExamGlobalId)).Take(2).ToArray();
			var exams = ids.Select(e =>
			{
				var exam = _fixture.NewCurrentExam(scheduled: e);
				Events.SaveCurrentWizardStep("Evvetia.Print.Client.Core.Wizard.MVP.KeyUploadPresenter");
				return exam;
			}).ToArray();
			// Both exams are new, so deleting the first touches no exam of another test. If fewer
			// than two unused scheduled exams exist, exams[1] throws.
			var (deleted, resumed) = (exams[0], exams[1]);
			// The resumed exam is saved with printer "Other", so the last assert shows that
			// resuming keeps the stored value and does not reset it.
			resumed.SelectedPrinter = "Other";
			Events.SaveAuditoriumInfo(resumed);

			using (var form = new Form())
			{
				form.Controls.Add(new SelectExamControl(AutofacBuilder.Get<ExamInfoRepository>(), AutofacBuilder.Get<StationInfoRepository>(),
					AutofacBuilder.Get<IFullPackageManager>()) { Dock = DockStyle.Fill });
				form.Show();
				Application.DoEvents();
				// Deleting asks for confirmation, which is answered with "Yes". Resuming is passed
				// null, so any window it opens is closed, because no button text equals null.
				ExamButton(form, deleted, "Удалить", "Yes");
				ExamButton(form, resumed, "Продолжить", null);
			}

			var stored = AutofacBuilder.Get<ExamInfoRepository>().GetAll();
			Assert.DoesNotContain(stored, x => x.Key == deleted.Key);
			Assert.Equal("Other", stored.Single(x => x.Key == resumed.Key).SelectedPrinter);
		}

		private static void ExamButton(Form form, ExamInfo exam, string button, string answer)
		{
			// Single requires exactly one ExamItem for the exam; a missing or duplicated item
			// makes the test fail here.
			var item = Descendants(form).OfType<ExamItem>().Single(x => x.Exam.Key == exam.Key);
			Answer(answer, () => { Descendants(item).OfType<Button>().Single(x => x.Text == button).PerformClick(); return 0; });
		}

		[Fact]
		public void MainWindowShowsTheKeyStepWithItsViewOnThePreparedExam()
		{
			_fixture.NewCurrentExam();
			// The navigator holds only the key step, so Start has to make that step current.
			var navigator = new WizardNavigator();
			var step = new KeyUploadPresenter(new KeyUploadView(AutofacBuilder.Get<IFullPackageManager>()), WizardType.Print);
			navigator.Add(step);

			using (var form = new WizardForm())
			{
				form.Start(navigator);
				form.Show();
				Application.DoEvents();

				Assert.Same(step, navigator.Current);
				Assert.Contains(step.CurrentView, Descendants(form));
				Assert.Contains(Descendants(form).OfType<Label>(), x => x.Text == step.StepName);
				// Starting the wizard form makes it the owner of the configurator's application.
				Assert.Same(form, AutofacBuilder.Get<IConfigurator>().Application.Owner);
			}
		}

		[Fact]
		public void DemoSetIsPrintedAsTheTestPageAndRecordedAsDone()
		{
			_fixture.NewCurrentExam();
			using (var form = NewCheckRequirements())
			{
				// Press clicks the button next to the label with this caption and pumps messages,
				// so the test print has finished before the statistics are read.
				Press(form, "Тестовая печать");
				var test = AutofacBuilder.Get<IPrinterService>().GetTestPrintStatistics();

				Assert.True(test.IsSuccess);
				// Registration form, answer forms and the check page of the subject's demo set.
				Assert.True(test.EvvetiaPagesCount > 1);
				Assert.True(AutofacBuilder.Get<IConfigurator>().Printer.IsTestPrintCompleted);
			}
		}

		[Fact]
		public void CalibrationSheetAndMarginCheckArePrinted()
		{
			_fixture.NewCurrentExam();
			// The calibration sheet is printed once directly through the service before the step's
			// button is pressed as well.
			AutofacBuilder.Get<IPrinterService>().PrintCalibrationSheet();
			using (var form = NewCheckRequirements())
			{
				Press(form, "Калибровочный лист");

				Assert.True(AutofacBuilder.Get<IPrinterService>().GetRangePrintStatistics().IsSuccess);
				Assert.True(AutofacBuilder.Get<IConfigurator>().Printer.IsRangeTestPrinted);
			}
			// The check runs after the window is closed, so errors logged during closing count
			// too.
			Assert.DoesNotContain(_fixture.Logger.Errors, e => e.Message.Contains("Калибровочный"));
		}

		[Fact]
		public void ReadinessProtocol0101IsPrintedAfterTheTestPage()
		{
			_fixture.NewCurrentExam();
			// The test page printed on this printer, as the step records it.
			Events.LogPrintDone(ActionEnum.Print_TestPage, new PrintDocumentInfo("PDF") { PrintDocumentStatus = PrintDocumentStatus.Success, PagesCount = 4 });
			using (var form = NewCheckRequirements())
			{
				Press(form, "Протокол технической готовности");

				var protocol = AutofacBuilder.Get<IPrinterService>().GetProtokolPrintStatistics();
				Assert.True(protocol.IsSuccess);
				Assert.Equal("На принтер отправлен протокол готовности аудитории", protocol.Printings.Single().StatusMessage);
			}
		}

		[Fact]
		public void EndOfExamProtocol23IsPrintedAndMarksTheExam()
		{
			_fixture.NewCurrentExam(participants: 1);
			// The protocol data names region 77, station 1234 and one participant, the same values
			// as the current exam.
			Events.SaveEvvetiaProtokolData(new EvvetiaProtokolData { RegionCode = "77", StationCode = "1234", ParticipantCount = "1", Reason = EndExamReason.None });

			AutofacBuilder.Get<IPrinterService>().PrintEvvetiaProtocol();

			Assert.True(Events.GetExamInfo().ProtocolPrinted);
			Assert.Equal("Протокол напечатан успешно", Events.GetExamInfo().ProtocolMessageStatus);
		}

		[Fact]
		public void EachProtocolPrintFromTheStepHandlesItsResultOnce()
		{
			_fixture.NewCurrentExam(participants: 1);
			Events.SaveEvvetiaProtokolData(new EvvetiaProtokolData { Reason = EndExamReason.None });
			var presenter = new PrintProtokolPresenter(typeof(PrintProtokolView), WizardType.Print);
			// The click handler is private, so it is found by reflection and invoked twice to
			// stand for two clicks.
			var click = typeof(PrintProtokolPresenter).GetMethod("ViewOnOnPrintProtokol", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

			var service = AutofacBuilder.Get<IPrinterService>();
			// A field-like event keeps its delegate in a private field of the same name, so
			// reading that field lists the subscribed handlers.
			var success = typeof(PrinterService).GetField(nameof(IPrinterService.OnEvvetiaProtokolPrintSuccess), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

			click.Invoke(presenter, null);
			click.Invoke(presenter, null);

			// Only handlers that belong to this presenter are counted. Exactly one means the
			// second click did not subscribe again.
			var handlers = ((Delegate)success.GetValue(service)).GetInvocationList().Where(d => d.Target == presenter).ToList();
			// The step's view is not on screen here: its handlers leave the shared service with the test.
			handlers.ForEach(d => service.OnEvvetiaProtokolPrintSuccess -= (Action<PrintDocumentInfo, bool>)d);
			Assert.Single(handlers);
		}

		[Fact]
		public void OperatorConfirmsOnePrintedCopyAndRejectsAnother()
		{
			_fixture.NewCurrentExam(participants: 2);
			var good = Events.AddOrUpdatePrintDocumentInfo(ActionEnum.Print, "0000011", 1, PrintDocumentStatus.NotConfirmed, ImageType.NotBing, "Не подтвержден");
			var bad = Events.AddOrUpdatePrintDocumentInfo(ActionEnum.Print, "0000012", 2, PrintDocumentStatus.NotConfirmed, ImageType.NotBing, "Не подтвержден");

			using (var form = new Form())
			{
				form.Show();
				// Answer clicks the "Да" button of the confirmation window, so ConfirmEvvetia
				// returns Yes. Clicking "Нет" makes it return Abort and marks the copy Resend.
				Assert.Equal(DialogResult.Yes, Answer("Да", () => UIPrintCommon.ConfirmEvvetia(form, good)));
				Assert.Equal(DialogResult.Abort, Answer("Нет", () => UIPrintCommon.ConfirmEvvetia(form, bad)));
			}

			Assert.Equal(new[] { "0000011" }, Events.GetKimsPrintedSuccessfully(true));
			Assert.Equal(PrintDocumentStatus.Resend, Events.GetPrintDocumentInfo(ActionEnum.PrintEvvetia, "0000012").PrintDocumentStatus);
			// Two participants minus the one confirmed copy leave one variant to print, because
			// the rejected copy is not counted.
			Assert.Equal(1, new CdRomUtils(false).NeedToPrintEvvetiaCount);
		}

		[Fact]
		public void RegionChangeResetsTheStoredExamsAndDropsAdditionalPrints()
		{
			AutofacBuilder.Get<StationInfoRepository>().Set(77, 1, 1234, 1);
			var exam = _fixture.NewCurrentExam(participants: 5);
			Events.SaveAdditionalPrintInfo(new AdditionalPrintInfo { ExamGlobalId = exam.ExamGlobalId, ParticipantsCount = 2 });
			try
			{
				// Moving to region 50 rewrites the stored auditorium's region, resets the
				// participant count from 5 to 0 and deletes the additional print info.
				Events.ChangeRegionCode(50, 1, 1234, 1);

				var stored = AutofacBuilder.Get<ExamInfoRepository>().GetAll().Single(x => x.Key == exam.Key);
				Assert.Equal(50, stored.AuditoriumInfo.RegionCode);
				Assert.Equal(0, stored.ParticipantsCount);
				Assert.Empty(AutofacBuilder.Get<AdditionalPrintInfoRepository>().Get(exam.ExamGlobalId));
			}
			finally
			{
				// The station is set back to region 77 even if an assert fails, because the other
				// tests expect region 77 and station 1234.
				AutofacBuilder.Get<StationInfoRepository>().Set(77, 1, 1234, 1);
			}
		}

		/// <summary>The technical-readiness step (as 007 registers it) shown in a window.</summary>
		private static Form NewCheckRequirements()
		{
			var view = new CheckRequirementsView { Dock = DockStyle.Fill };
			// The presenter is created only for its effect on the view; no reference to it is
			// kept.
			new CheckRequirementsPresenter(view, WizardType.Print, AutofacBuilder.Get<IPrinterService>(), AutofacBuilder.Get<IPrinterConfiguration>());
			// The window is sized to the view so that the whole step is laid out.
			var form = new Form { ClientSize = view.Size };
			form.Controls.Add(view);
			form.Show();
			Application.DoEvents();
			return form;
		}

		/// <summary>Presses the button of the step's row with the given caption.</summary>
		private static void Press(Form form, string caption)
		{
			// The step is expected to have exactly one TableLayoutPanel. The button is taken to be
			// the control that follows the caption's label in the row's child order, so a change
			// in that order presses the wrong control or fails the cast.
			var row = Descendants(form).OfType<TableLayoutPanel>().Single();
			var label = row.Controls.OfType<Label>().Single(x => x.Text == caption);
			((Button)row.Controls[row.Controls.GetChildIndex(label) + 1]).PerformClick();
			Application.DoEvents();
		}

		/// <summary>Runs the action, answering each window it opens with the button of that text, or closing it.</summary>
		internal static T Answer<T>(string button, Func<T> action)
		{
			// A Windows Forms timer ticks on the UI thread, including inside the message loop of a
			// modal window that action opens. That is how a ShowDialog call inside action can be
			// answered. Every 300 ms each open modal form gets its first button with the given
			// text clicked, or is closed if it has none. Disposing the timer after action returns
			// stops the answering.
			using (var timer = new Timer { Interval = 300 })
			{
				timer.Tick += (s, e) =>
				{
					foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
					{
						var target = Descendants(form).OfType<Button>().FirstOrDefault(b => b.Text == button);
						if (target != null)
							target.PerformClick();
						else
							form.Close();
					}
				};
				timer.Start();
				return action();
			}
		}

		internal static IEnumerable<Control> Descendants(Control control)
		{
			// Returns every nested control, each one followed by its own descendants, walking the
			// tree again on every enumeration.
			return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
		}
	}
}
