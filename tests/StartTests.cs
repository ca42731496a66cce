/*
 * Starts the OGE print station inside the test process once for the class, then tests what that
 * start built. The fixture runs the registrations, configuration, container, database and start
 * log in order. It captures the root scope through a build callback and saves the earlier OnInit
 * handlers, putting them back on dispose. CloseMessageBoxes lets calls that show modal boxes
 * finish unattended. The tests check that every service resolves, the templates and demo
 * resources, seeding and journal, the gateway refusal, wizard steps and navigation, and the
 * single-instance lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Autofac;
using Autofac.Core;
using CommonServiceLocator;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Configurations;
using Evvetia.Common.Helper;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Entities.Entity;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Interfaces.Reports;
using Evvetia.Print.Client.Core.Services.EvvetiaManager;
using Evvetia.Print.Client.Core.Wizard;
using Evvetia.Print.Client.Core.Wizard.MVP;
using Evvetia.Print.Client.Oge.Services;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Repository;
using Evvetia.Print.Infrastucture;
using Evvetia.Serializer.Serializer;
using Scheduler.Core;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The OGE station's start (008 Program.Main) up to the wizard: the registrations of 007 and 008, the
	/// configuration item, the container, the database (migrated and seeded behind the waiting form) and
	/// the start log, in Main's order, once per test run.
	/// </summary>
	public class StationStartFixture : IDisposable
	{
		/// <summary>
		/// OnInit is read as the non-public static field that holds the event's delegate.
		/// </summary>
		private static readonly FieldInfo OnInit = typeof(AutofacBuilder).GetField(nameof(AutofacBuilder.OnInit), BindingFlags.NonPublic | BindingFlags.Static);
		/// <summary>
		/// Field initializers run before the constructor body, so this captures the handlers from
		/// before the station adds its own.
		/// </summary>
		private readonly object _otherRegistrations = OnInit.GetValue(null);
		public ILifetimeScope Container;

		public StationStartFixture()
		{
			Registrations.RegisterIocPingService();
			Registrations.RegistryIoc();
			// Calls the station program's private static RegistryIoc, found through the assembly
			// that holds DemoEvvetiaResourceService.
			typeof(DemoEvvetiaResourceService).Assembly.GetType("Evvetia.Print.Client.Oge.Program")
				.GetMethod("RegistryIoc", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			// The build callback stores the root scope, so the tests can enumerate every
			// registration.
			AutofacBuilder.OnInit += builder => builder.RegisterBuildCallback(scope => Container = scope);
			ConfigurationService.ConfigurationItem = new ConfigurationItem
			{
				EncryptionType = EncryptionType.Rsa,
				UiType = UiTechnology.Oge,
				ExamType = Scheduler.Core.Enums.ExamType.Oge
			};
			Configurator.AutofacInit();
			// Database setup may show message boxes; they are closed so the start does not hang.
			StartTests.CloseMessageBoxes(() => Configurator.InitializeDatabase(false));
			Configurator.LogStart();
		}

		/// <summary>The station's registrations leave AutofacBuilder with the tests that follow.</summary>
		public void Dispose()
		{
			OnInit.SetValue(null, _otherRegistrations);
		}
	}

	[Collection("Static configuration")]
	public class StartTests : IClassFixture<StationStartFixture>
	{
		private readonly StationStartFixture _station;

		public StartTests(StationStartFixture station)
		{
			_station = station;
		}

		/// <summary>
		/// Runs the action on this thread and closes each message box it shows (nobody is there to
		/// click it); returns the first box's title.
		/// </summary>
		internal static string CloseMessageBoxes(Action action)
		{
			string shown = null;
			// A WinForms timer ticks on this thread's message loop, which a modal box keeps
			// pumping, so the box is closed from within its own loop every 500 ms.
			using (var timer = new System.Windows.Forms.Timer { Interval = 500 })
			{
				timer.Tick += (s, e) =>
				{
					// The waiting form is left open, and ToList copies the list because closing
					// forms changes OpenForms.
					foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !(f is WaitingForm)).ToList())
					{
						shown = shown ?? box.Text;
						box.Close();
					}
				};
				timer.Start();
				action();
			}
			return shown;
		}

		/// <summary>Chooses an exam and the room, as the operator does on the first page.</summary>
		private static void PrepareExam()
		{
			// Takes the first scheduled exam and a fixed room (region 77, station 1234, room 12),
			// then saves it as the current exam.
			var scheduled = AutofacBuilder.Get<ExamRepository>().GetAllExams().First();
			var exam = new ExamInfo(scheduled.WaveCode, scheduled.SubjectCode, scheduled.ExamGlobalId);
			exam.AuditoriumInfo = new AuditoriumInfo { ExamInfoId = exam.Key, RegionCode = 77, MsuCode = 5, StationCode = 1234, AuditoriumCode = 12, PositionNumber = 1 };
			Events.SaveAuditoriumInfo(exam);
		}

		[Fact]
		public void EveryRegisteredServiceResolvesAndServiceLocatorAnswers()
		{
			// The exam dialog's presenter reads the chosen exam.
			PrepareExam();

			// Every typed service except open generics, which cannot be resolved without type
			// arguments, is resolved, and each failure is collected rather than stopping at the
			// first.
			var failed = _station.Container.ComponentRegistry.Registrations
				.SelectMany(r => r.Services).OfType<TypedService>()
				.Where(s => !s.ServiceType.ContainsGenericParameters)
				.Select(s =>
				{
					try
					{
						_station.Container.Resolve(s.ServiceType);
						return null;
					}
					catch (Exception ex)
					{
						return s.ServiceType + ": " + ex.GetBaseException().Message;
					}
				})
				.Where(x => x != null).ToList();

			// The message lists every failed service with its base exception.
			Assert.True(failed.Count == 0, string.Join("\n", failed));
			Assert.NotNull(ServiceLocator.Current.GetInstance<IScheduleManager>());
		}

		[Fact]
		public void ProtocolSourcesReturnTheOgeTemplates()
		{
			var p0101 = AutofacBuilder.Get<IProtocol0101Source>().GetTemplate();
			var p23 = AutofacBuilder.Get<IProtocol23Source>().GetTemplate();
			var p2301 = AutofacBuilder.Get<IProtocol2301Source>().GetTemplate();

			Assert.StartsWith("# Форма ППЭ-01-01", p0101);
			Assert.StartsWith("# Форма ППЭ-23.", p23);
			Assert.StartsWith("# Форма ППЭ-23-01", p2301);
			// The core screens read their strings from the OGE resources once Program has set them.
			Assert.False(string.IsNullOrEmpty(Evvetia.Print.Client.Core.Properties.Resources.AdditionalEvvetiaError));
		}

		[Fact]
		public void DemoAndAudioResourcesComeFromTheOgeDemoSet()
		{
			var demo = AutofacBuilder.Get<IDemoEvvetiaResource>();

			Assert.NotNull(demo.GetAudioFile(1));
			Assert.NotNull(demo.GetAudioFile(5));
			Assert.NotNull(XSerializer.Deserialize<BlankNumbers>(demo.Get("oge_demokim_2.xml")));
		}

		[Fact]
		public void DatabaseIsSeededAndStartIsWrittenToTheJournalWithComputerAndVersion()
		{
			Assert.Contains(AutofacBuilder.Get<SubjectRepository>().GetAll(), x => x.SubjectCode == 1);
			var journal = AutofacBuilder.Get<LoggerLournalRepository>();
			// Polls every 200 ms for up to 30 seconds.
			var deadline = DateTime.Now.AddSeconds(30);
			// LogStart writes once the computer information has been gathered on a worker thread.
			while (journal.Get(ActionEnum.StartApp) == null && DateTime.Now < deadline)
				Thread.Sleep(200);

			// With ?., a missing entry gives null and a failed Contains instead of a
			// NullReferenceException.
			Assert.Contains("Имя компьютера: " + Environment.MachineName, journal.Get(ActionEnum.StartApp)?.Content);
			// The version is compared with its first three parts.
			Assert.Contains(journal.GetAll(), x => x.Action == ActionEnum.Default
			                                        && x.Content == "Версия приложения: " + Assembly.GetEntryAssembly().GetName().Version.ToString(3));
		}

		[Fact]
		public void WithAGatewayTheStationRefusesToStart()
		{
			// The expected result depends on the machine: any interface that is up and has a
			// gateway address.
			var hasGateway = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
			                                                                     && n.GetIPProperties().GatewayAddresses.Any());
			bool? configured = null;
			string shown = null;
			// On a thread of its own, as Configure calls Application.Exit after its message box.
			var thread = new Thread(() => shown = CloseMessageBoxes(() => configured = Configurator.Configure()));
			// WinForms needs an STA thread; Join waits at most 60 seconds.
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join(TimeSpan.FromSeconds(60));

			if (hasGateway)
			{
				Assert.False(configured);
				Assert.Equal("Ошибка", shown);
			}
			else
			{
				// Without a gateway, the error box must not appear.
				Assert.NotEqual("Ошибка", shown);
			}
		}
		[Fact]
		public void WizardStepsFollowTheOgeOrderAndListeningIsReachedOnlyDirectly()
		{
			var steps = AutofacBuilder.Get<Evvetia.Print.Client.Core.Wizard.IWizardStepsBuilder>().Navigator.Steps;

			// The seven ordinary steps in order; the direct-only step is left out.
			Assert.Equal(new[] { "AuditoriumInfoPresenter", "CheckRequirementsPresenter", "KeyUploadPresenter", "CheckTokenPresenter",
					"PrintEvvetiaPresenter", "PrintEvvetiaCompletePresenter", "PrintProtokolPresenter" },
				steps.Where(x => !x.IsDirectOnly).Select(x => x.GetType().Name));
			Assert.Equal("ListeningPresenter", steps.Single(x => x.IsDirectOnly).GetType().Name);
		}

		[Fact]
		public void NewExamIsChosenOnTheFirstStepAndStoredWithItsRoom()
		{
			// Station data: region 77, MSU 5, station 1234, position 1.
			AutofacBuilder.Get<StationInfoRepository>().Set(77, 5, 1234, 1);
			// Stores a blank exam (wave -1, subject 0) so the first step opens with nothing
			// chosen.
			Events.SaveAuditoriumInfo(new ExamInfo(-1, 0, -1), false);
			var step = AutofacBuilder.Get<AuditoriumInfoPresenter>();
			var view = step.View;

			step.DisplayStep();
			view.SetWave(2);
			view.SetSubject(9);
			// The room is the operator's; the codes come from the station data.
			view.SetAuditoriumCode(15);
			// The form does not validate before an exam is picked.
			Assert.False(view.ValidateForm(false));
			// Wave 2 and subject 9 give exactly one scheduled exam.
			var scheduled = view.Exams.Single();
			view.SetExam(scheduled.ExamGlobalId);
			step.TryToNext();

			// The stored row is found by the key of the current exam.
			var stored = AutofacBuilder.Get<ExamInfoRepository>().GetAll().Single(x => x.Key == Events.GetExamInfo().Key);
			Assert.Equal((2, 9, scheduled.ExamGlobalId), (stored.WaveCode, stored.SubjectCode, stored.ExamGlobalId));
			Assert.Equal((77, 5, 1234, 15, 1), (stored.AuditoriumInfo.RegionCode, stored.AuditoriumInfo.MsuCode,
				stored.AuditoriumInfo.StationCode, stored.AuditoriumInfo.AuditoriumCode, stored.AuditoriumInfo.PositionNumber));
		}

		[Fact]
		public void EachStepsViewOpensWithItsPresenterOnAPreparedExam()
		{
			PrepareExam();
			var navigator = AutofacBuilder.Get<IWizardStepsBuilder>().Navigator;
			// Lists each child followed by its own descendants, recursively.
			IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => All(x).Prepend(x));

			using (var form = new WizardForm())
			{
				form.Start(navigator);
				foreach (var step in navigator.Steps)
				{
					// Each step is shown in turn, with any message box it raises closed.
					CloseMessageBoxes(() => navigator.Show(step));

					Assert.Same(form, step.CurrentView.FindForm());
					// Checks that a label in the form shows the step's name.
					Assert.Contains(All(form), x => x is Label && x.Text == step.StepName);
				}
			}
		}

		[Fact]
		public void BackFromTheEquipmentStepWithChecksMissingLeavesNextWorkingOnTheRoomStep()
		{
			PrepareExam();
			var navigator = AutofacBuilder.Get<IWizardStepsBuilder>().Navigator;

			using (var form = new WizardForm())
			{
				form.Start(navigator);
				form.Show();
				var buttons = ClientCoreTests.Descendants(form).OfType<Button>().ToList();
				// Buttons are found by caption.
				var next = buttons.Single(x => x.Text == "Далее >");
				var back = buttons.Single(x => x.Text == "< Назад");
				// Next moves from the room step to the equipment step.
				CloseMessageBoxes(next.PerformClick);
				var equipment = navigator.Current;
				Assert.IsType<CheckRequirementsPresenter>(equipment);
				// No check has run on the new exam: the equipment step shows it is not complete.
				Assert.False(next.Enabled);

				CloseMessageBoxes(back.PerformClick);
				Assert.IsType<AuditoriumInfoPresenter>(navigator.Current);
				Assert.True(next.Enabled);
				CloseMessageBoxes(next.PerformClick);
				// Next after Back returns the same presenter instance.
				Assert.Same(equipment, navigator.Current);
			}
		}

		[Fact]
		public void SecondStartWhileOneRunsShowsTheNoticeAndExits()
		{
			// The lock file sits in common application data and is named after the entry assembly.
			var lockFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
				"Evvetia." + Assembly.GetEntryAssembly().GetName().Name + ".lock");
			// The running station: another process holding the lock.
			var script = $"import fcntl,time; f=open('{lockFile}','a+'); fcntl.lockf(f, fcntl.LOCK_EX | fcntl.LOCK_NB, 1, 0); print(1, flush=True); time.sleep(60)";
			using (var running = Process.Start(new ProcessStartInfo("python3", $"-c \"{script}\"") { UseShellExecute = false, RedirectStandardOutput = true }))
			{
				Assert.Equal("1", running.StandardOutput.ReadLine());
				// This process stands for a new one: its own earlier lock is forgotten.
				typeof(SingleInstance).GetField("_lock", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
				var main = typeof(DemoEvvetiaResourceService).Assembly.GetType("Evvetia.Print.Client.Oge.Program")
					.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
				string shown = null;
				// A background thread cannot keep the test process alive if Main hangs.
				var thread = new Thread(() => shown = CloseMessageBoxes(() => main.Invoke(null, null))) { IsBackground = true };
				thread.SetApartmentState(ApartmentState.STA);
				thread.Start();
				var ended = thread.Join(TimeSpan.FromSeconds(30));
				// Killing the helper releases its lock for later runs.
				running.Kill();

				Assert.True(ended);
				Assert.Equal("Станция для печати", shown);
			}
		}
	}
}
