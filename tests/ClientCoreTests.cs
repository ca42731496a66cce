using System;
using System.Data.Entity;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autofac;
using AutoMapper;
using Evvetia.Common.AutofacImpl;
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
using Evvetia.Print.Client.Core.MappersProfile;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Services.EvvetiaManager;
using Evvetia.Print.Client.Core.Services.MessageConstructor;
using Evvetia.Print.Client.Core.Wizard;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Client.Core.Wizard.MVP;
using Evvetia.Print.Client.Core.Wizard.View;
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
		public readonly RecordingLogger Logger = new RecordingLogger();

		public ClientCoreFixture()
		{
			AutofacBuilder.OnInit += builder =>
			{
				builder.RegisterInstance(Logger).As<ILogger>();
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
			};
			AutofacBuilder.Init();
			var database = new CustomMigrateDatabaseToLatestVersion();
			Database.SetInitializer(database);
			database.InitializeDatabase(new EFDbContext(ConnectionStringBuilder.Build()));
		}

		/// <summary>A new exam of a seeded OGE exam, saved and made current, printing to CUPS' PDF printer.</summary>
		public ExamInfo NewCurrentExam(int participants = 0)
		{
			var scheduled = AutofacBuilder.Get<ExamRepository>().GetAllExams().First(e => e.SubjectCode != 2);
			var exam = new ExamInfo(scheduled.WaveCode, scheduled.SubjectCode, scheduled.ExamGlobalId) { ParticipantsCount = participants, SelectedPrinter = "PDF" };
			exam.AuditoriumInfo = new AuditoriumInfo { ExamInfoId = exam.Key, RegionCode = 77, StationCode = 1234, AuditoriumCode = 12, PositionNumber = 1, Source = SourceType.Internet };
			Events.SaveAuditoriumInfo(exam);
			return exam;
		}
	}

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
			Assert.Equal(3, new CdRomUtils(false).NeedToPrintEvvetiaCount);

			// The print controller records the sent copy, the operator confirms it (UIPrintCommon).
			var info = Events.AddOrUpdatePrintDocumentInfo(ActionEnum.Print, "0000001", 1, PrintDocumentStatus.NotConfirmed, ImageType.NotBing, "Не подтвержден");
			info.PrintDocumentStatus = PrintDocumentStatus.Total;
			UIPrintCommon.LogPrintDone(info);

			Assert.Equal(new[] { "0000001" }, Events.GetKimsPrintedSuccessfully(true));
			Assert.Contains("0000001", Events.GetKimsPrintedProcessed());
			Assert.Equal(2, Events.GetKimsMaxPackage("0000002"));
			Assert.Equal(2, new CdRomUtils(false).NeedToPrintEvvetiaCount);
		}

		[Fact]
		public void VariantIsSentToThePrinterAndRecordedAsNotConfirmed()
		{
			_fixture.NewCurrentExam();
			var controller = new PrintEvvetiaController("PDF");
			controller.InitJob("PDF");
			PrintDocumentInfo done = null;
			controller.OnPageDone += info =>
			{
				Events.LogPrintDone(ActionEnum.PrintEvvetia, info);
				return true;
			};
			controller.OnPrintComplete += (info, breakByUser) => done = info;

			controller.PrintDocument(Evvetia.Print.PdfHelper.PdfHelper.CreateEmpryDocument(false), "0000005", Guid.NewGuid().ToString(), 1, "value", "hash", null, "R5");

			Assert.Equal(PrintDocumentStatus.NotConfirmed, done.PrintDocumentStatus);
			Assert.Equal("R5", Events.GetPrintDocumentInfo(ActionEnum.PrintEvvetia, "0000005").BlankRegistrationNumber);
			Assert.DoesNotContain(_fixture.Logger.Errors, e => e.Message.Contains("0000005"));
		}

		[Fact]
		public void InternetPackageIsLoadedAndItsVariantsAreReadWithTheAccessKey()
		{
			var exam = _fixture.NewCurrentExam();
			var manager = AutofacBuilder.Get<IFullPackageManager>();
			var source = Path.GetTempFileName();
			File.WriteAllBytes(source, EvvetiaFileWriter.FullPackage(77, exam.SubjectCode, exam.ExamDateDate, new[] { "0000001", "0000002" },
				Tuple.Create(Guid.NewGuid(), 1, PackageType.AvalibleForPrinting, new[] { new PackageEvvetia { FileName = "kim1.dat", Evvetia = new byte[] { 1 } } })));
			var metadata = manager.ReadFullPackageMetadata(source, true);

			// As PrepareForCheckEMPresenter loads it.
			var target = Path.Combine(manager.FullPackageFolder, Path.GetFileName(source));
			Directory.CreateDirectory(manager.FullPackageFolder);
			File.Copy(source, target, true);
			Events.SetFullPackage(exam, new FullPackage
			{
				ExamInfoId = exam.Key, FullPackageFileName = Path.GetFileName(source), SubjectCode = metadata.SubjectCode,
				ExamDate = metadata.ExamDate, RegionCode = metadata.RegionCode, DataMd5Hash = metadata.Md5Hash, LoadDate = DateTime.Now
			});

			Assert.Equal(target, manager.GetFullPackage(exam));
			Assert.Empty(manager.GetEvvetiaFullPackage(exam));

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
			var disc = Path.Combine(Path.GetTempPath(), "disc-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(disc);
			foreach (var number in new[] { "0201", "0202" })
			{
				var plain = EvvetiaFileWriter.Content("<meta/>", new byte[] { 1 });
				var encrypted = EvvetiaFileWriter.Encrypt("пароль", plain, out var hash);
				File.WriteAllBytes(Path.Combine(disc, number + ".dat"), EvvetiaFileWriter.Variant(1, 77, exam.SubjectCode, exam.ExamDateDate, new[] { number }, hash, encrypted));
			}

			File.WriteAllLines(Path.Combine(disc, "index"), new[] { "0201.dat", "0202.dat" });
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
			PrintQueue.Instance.Clear();

			var service = new ReactiveReadService(new EnvironmentService(), _fixture.Logger, AutofacBuilder.Get<IApp>(), manager);
			service.Start(3);
			var queued = new List<DataEvvetia>();
			while (!service.IsEmptyQueue())
				queued.Add(service.GetNextEvvetia());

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
			Assert.Null(manager.GetPdfEvvetia(decrypted, 1, "9999999", out registration));
		}

		[Fact]
		public void StartScreenListsTheStoredExamsToResume()
		{
			AutofacBuilder.Get<StationInfoRepository>().Set(77, 1, 1234, 1);
			var exam = _fixture.NewCurrentExam();
			Events.SaveCurrentWizardStep("Evvetia.Print.Client.Core.Wizard.MVP.KeyUploadPresenter");

			using (var form = new Form())
			{
				form.Controls.Add(new SelectExamControl(AutofacBuilder.Get<ExamInfoRepository>(), AutofacBuilder.Get<StationInfoRepository>(),
					AutofacBuilder.Get<IFullPackageManager>()) { Dock = DockStyle.Fill });
				form.Show();
				Application.DoEvents();

				Assert.Contains(Descendants(form).OfType<ExamItem>(), x => x.Exam.Key == exam.Key);
				Assert.StartsWith("Станция печати ЭМ ОГЭ", form.Text);
			}
		}

		[Fact]
		public void MainWindowShowsTheKeyStepWithItsViewOnThePreparedExam()
		{
			_fixture.NewCurrentExam();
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
				Assert.Same(form, AutofacBuilder.Get<IConfigurator>().Application.Owner);
			}
		}

		private static IEnumerable<Control> Descendants(Control control)
		{
			return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
		}
	}
}
