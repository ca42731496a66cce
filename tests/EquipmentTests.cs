/*
 * UI-level tests of the station's equipment-check step, drive detection, disc removal while
 * printing, and the station's exit, run on the station that StationStartFixture starts. A medium
 * is a folder under a per-instance root whose path is placed in WMIHOST_MEDIA. Creating or
 * deleting a folder stands for inserting or removing a medium, and the facts wait until the drive
 * watcher notices. The step's table is read by caption: the button sits one control after the
 * caption label and the state text two after it. Static state persists between facts, so each fact
 * makes its own exam and clears the queue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Entitis;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Common.WMI;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Crypto.Interfaces;
using Evvetia.Crypto.Rsa;
using Evvetia.Crypto.Rsa.Entities;
using Evvetia.Entities.Packages;
using Evvetia.Print.Client.Core;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.Enum;
using Evvetia.Print.Client.Core.Wizard.MVP;
using Evvetia.Print.Client.Core.Wizard.View;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Enum;
using Evvetia.Print.Datasource.Repository;
using Evvetia.Print.Infrastucture;
using Evvetia.Serializer.Serializer;
using Tests.Helpers;
using UICommon;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The equipment check (medium, internet package, token, free space, audio), the drives the WMI
	/// stand-in reports (folders under WMIHOST_MEDIA), disc removal and the station's exit, on the
	/// station as 008 starts it.
	/// </summary>
	[Collection("Static configuration")]
	public class EquipmentTests : IClassFixture<StationStartFixture>, IDisposable
	{
		/// <summary>
		/// Each instance gets its own media root, so drives left by one fact are never seen by the
		/// next.
		/// </summary>
		private readonly string _media = Path.Combine(Path.GetTempPath(), "media-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The previous value is kept so Dispose can put it back.
		/// </summary>
		private readonly string _oldMedia = Environment.GetEnvironmentVariable("WMIHOST_MEDIA");

		public EquipmentTests(StationStartFixture station)
		{
			Directory.CreateDirectory(_media);
			// The variable is set before any step runs, so every drive lookup in the fact sees
			// only this root.
			Environment.SetEnvironmentVariable("WMIHOST_MEDIA", _media);
		}

		/// <summary>The steps made here (their windows closed) leave the shared drive events with the test.</summary>
		public void Dispose()
		{
			// Presenters made by a fact subscribe to the WMI events object, which outlives the
			// fact. The private delegate fields named after the events are rewritten, keeping only
			// handlers whose target is neither presenter type. Delegate.Combine of an empty array
			// gives null, which leaves the event with no handlers.
			var events = AutofacBuilder.Get<IWMIEvents>();
			foreach (var name in new[] { nameof(IWMIEvents.OnVolumeChange), nameof(IWMIEvents.OnCdRomChange) })
			{
				var field = typeof(WMIEvents).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
				var handlers = ((Delegate)field.GetValue(events))?.GetInvocationList() ?? new Delegate[0];
				field.SetValue(events, Delegate.Combine(handlers.Where(x => !(x.Target is CheckRequirementsPresenter || x.Target is PrintEvvetiaPresenter)).ToArray()));
			}

			// The variable is restored before the folder is deleted.
			Environment.SetEnvironmentVariable("WMIHOST_MEDIA", _oldMedia);
			Directory.Delete(_media, true);
		}

		[Fact]
		public void FlashDriveIsChosenInTheStepAndItsStateFollowsRemovalAndInsertion()
		{
			NewExam(SourceType.Flash);
			var usb = Medium("usb0");
			using (var form = NewCheckRequirements(out _))
			{
				// Pressing the row's button opens the drive picker, and its OK accepts the only
				// medium present.
				Answer(modal => Click(modal, "OK"), () => Press(form, "Носитель ЭМ"));

				// The chosen drive is stored in the configurator's CdRom names, which the rest of
				// the station uses.
				Assert.Equal(new[] { usb }, AutofacBuilder.Get<IConfigurator>().CdRom.CdRomNames);
				Assert.Equal(usb, State(form, "Носитель ЭМ"));

				// The watcher must see the medium present before it disappears; otherwise removal
				// and reinsertion could fall between two of its checks.
				Settle();
				Directory.Delete(usb, true);
				// Wait allows ten seconds for the row to show that the medium is gone.
				Assert.True(Wait(() => State(form, "Носитель ЭМ") == "Нет носителя"));
				// Re-creating the same folder brings back the same path, which the row must show
				// again.
				Medium("usb0");
				Assert.True(Wait(() => State(form, "Носитель ЭМ") == usb));
			}
		}

		[Fact]
		public void InternetPackageIsLoadedInTheStepAndItsVariantsAreQueued()
		{
			// The OGE station's own source (RegionSourceOge20Manager).
			var exam = NewExam(SourceType.OGE_20);
			// The variant is encrypted under a password, and the hash it gives goes into the
			// variant's header inside the package.
			var plain = EvvetiaFileWriter.Content("<meta/>", new byte[] { 1 });
			var encrypted = EvvetiaFileWriter.Encrypt("пароль", plain, out var hash);
			var id = Guid.NewGuid();
			var source = Path.Combine(_media, "package.evf");
			// The package, for region 77 and the exam's subject and date, puts the print variant
			// and an audio file at position 3 with a fresh id.
			File.WriteAllBytes(source, EvvetiaFileWriter.FullPackage(77, exam.SubjectCode, exam.ExamDateDate, new[] { "7101" },
				Tuple.Create(id, 3, PackageType.AvalibleForPrinting, new[]
				{
					new PackageEvvetia { FileName = "7101.dat", Evvetia = EvvetiaFileWriter.Variant(1, 77, exam.SubjectCode, exam.ExamDateDate, new[] { "7101" }, hash, encrypted) },
					new PackageEvvetia { FileName = "audio.dat", Evvetia = EvvetiaFileWriter.Voice(Tuple.Create("a.wav", new byte[] { 2 })) }
				})));
			using (var form = NewCheckRequirements(out _))
			{
				// Before any package is loaded, the row asks for one.
				Assert.Equal("Необходимо загрузить интернет-пакет, полученный для экзамена", State(form, "Интернет-пакет"));

				Answer(modal =>
				{
					// The file is added through the dialog's selector, and OK accepts it.
					Descendants(modal).OfType<FullPackageFileSelector>().Single().Add(new[] { source });
					Click(modal, "OK");
				}, () => Press(form, "Интернет-пакет"));

				// The loaded package is stored on the current exam under its file name, which the
				// row then shows.
				Assert.Equal("package.evf", Events.GetFullPackage(Events.GetExamInfo()).FullPackageFileName);
				Assert.Equal("package.evf", State(form, "Интернет-пакет"));
			}

			// Without a key for 7101 the reader would not take the variant.
			LoadKey(exam, "7101");
			// PrintQueue.Instance is shared by all facts, so it is emptied before this reader
			// fills it.
			PrintQueue.Instance.Clear();
			var reader = AutofacBuilder.Get<IReactiveReadService<DataEvvetia>>();
			// Start(1) asks the reader for one variant.
			reader.Start(1);

			var queued = reader.GetNextEvvetia();
			Assert.Equal("7101", queued.EvvetiaName);
			Assert.False(queued.VariantNotFound);
			Assert.Equal(id, queued.PackageId);
			// The queued item keeps the package id and the position 3 given to FullPackage.
			Assert.Equal(3, queued.PackagePosition);
			// The variant was written to a disk path that must exist.
			Assert.True(File.Exists(queued.DiskPathEvvetia));
			// GetNextEvvetia took the only item, leaving the queue empty.
			Assert.Equal(0, reader.CountEvvetiaInQueue());
		}

		[Fact]
		public void InternetPackageOfAnotherExamIsRefusedWithItsMessages()
		{
			var exam = NewExam(SourceType.OGE_20);
			var source = Path.Combine(_media, "other.evf");
			// The package has the wrong subject (one higher) and a date 20 days early, so it must
			// be refused with more than one message.
			File.WriteAllBytes(source, EvvetiaFileWriter.FullPackage(77, exam.SubjectCode + 1, exam.ExamDateDate.AddDays(-20), new[] { "7101" }));
			Item refused = null;
			using (var form = NewCheckRequirements(out _))
			{
				Answer(modal =>
				{
					Descendants(modal).OfType<FullPackageFileSelector>().Single().Add(new[] { source });
					// The refused file's item is captured before OK closes the dialog.
					refused = Descendants(modal).OfType<ItemsContainer>().Single().DataSource.Single();
					Click(modal, "OK");
				}, () => Press(form, "Интернет-пакет"));

				// A refused package leaves the row asking for one.
				Assert.Equal("Необходимо загрузить интернет-пакет, полученный для экзамена", State(form, "Интернет-пакет"));
			}

			Assert.Equal("other.evf", refused.Name);
			// One item carries both messages: its text starts with code 303 and also contains 305.
			Assert.StartsWith("Код ошибки 303.", refused.Text);
			Assert.Contains("Код ошибки 305.", refused.Text);
			// Nothing was stored on the exam.
			Assert.Null(Events.GetFullPackage(Events.GetExamInfo()));
		}

		[Fact]
		public void TokenFreeSpaceAndAudioRowsShowTheirValues()
		{
			NewExam(SourceType.Cd);
			using (var form = NewCheckRequirements(out var view))
			{
				Assert.Equal("Выполните проверку токена (потребуется ввод пароля)", State(form, "Токен"));
				Assert.StartsWith("Свободно ", State(form, "Свободное место на диске"));
				// A disc exam has no listening.
				Assert.False(Row(form, "Аудиоустройство").Visible);

				var crypto = (RsaCryptoService)AutofacBuilder.Get<ICryptoService>();
				// Loading a null container clears any key, so the check reports that no token was
				// found and crypto is not marked installed.
				crypto.LoadContainer(null, null);
				Press(form, "Токен");
				Assert.Equal("Токен не найден", State(form, "Токен"));
				Assert.False(Events.IsCryptoInstalled);

				// The token file is found from the test assembly's location: two folders up, then
				// Crypto. CodeBase is a URI, hence the conversion to a local path.
				var file = Path.Combine(Path.GetDirectoryName(new Uri(typeof(EquipmentTests).Assembly.CodeBase).LocalPath), "..", "..", "Crypto", "token01.pfx");
				// Exportable storage is needed so the certificate can be exported to PKCS#12 on
				// the next line.
				var token = new X509Certificate2(File.ReadAllBytes(file), (string)null, X509KeyStorageFlags.Exportable);
				// Exported with an empty password, the certificate becomes the container's
				// CapiceConstant and is loaded as the token.
				crypto.LoadContainer(new OgeTokenContainer { CapiceConstant = token.Export(X509ContentType.Pkcs12, string.Empty) }, null);
				Press(form, "Токен");
				Assert.Equal("Токен успешно проверен: OGE-TOKEN-01", State(form, "Токен"));
				Assert.True(Events.IsCryptoInstalled);

				// The row is hidden for a disc exam, so listening is switched on by hand before
				// refreshing its state.
				view.SetListeningEnable(true);
				view.RefresListeningState(Events.GetExamInfo());
				Application.DoEvents();
				Assert.True(Row(form, "Аудиоустройство").Visible);
				// The expected text depends on the host. If /proc/asound/cards lists a card, that
				// is, has a line with "]: ", the check is merely not done; otherwise no device is
				// found.
				Assert.Equal(File.Exists("/proc/asound/cards") && File.ReadAllText("/proc/asound/cards").Contains("]: ") ? "Не выполнено" : "Аудиоустройство не найдено",
					State(form, "Аудиоустройство"));
			}
		}

		[Fact]
		public void AudioIsSavedToTheChosenFlashDriveInItsSubFolders()
		{
			NewExam(SourceType.Internet);
			var usb = Medium("usb1");
			// ListeningContainer.File holds the bytes the save writes, one byte here.
			ListeningContainer.File = new byte[] { 5 };
			var presenter = AutofacBuilder.Get<CheckTokenPresenter>();
			// The private save handler is found by reflection; its drive picker is answered with
			// OK, which chooses the only medium, usb1.
			var save = typeof(CheckTokenPresenter).GetMethod("View_OnSaveOgg", BindingFlags.NonPublic | BindingFlags.Instance);

			Answer(modal => Click(modal, "OK"), () => save.Invoke(presenter, null));

			// The audio goes into PPE_Export_OGE\Audio on the chosen drive, and exactly one file
			// must be there.
			var saved = Directory.GetFiles(Path.Combine(usb, "PPE_Export_OGE", "Audio"));
			Assert.Equal(new byte[] { 5 }, File.ReadAllBytes(saved.Single()));
			// The file name carries region 77 and station 1234 from NewExam's room.
			Assert.StartsWith("Audio_EM_OGE_77_1234_", Path.GetFileName(saved.Single()));
		}

		[Fact]
		public void RemovingTheDiscPausesAndClearsTheQueueRepeatReadsItBackWithThePeekedVariantAndExitEndsWithoutFault()
		{
			var exam = NewExam(SourceType.Cd);
			var numbers = new[] { "7201", "7202" };
			var disc = InsertDisc(exam, numbers);
			LoadKey(exam, numbers);
			// The presenter is made without being shown; it is driven through its private members
			// below.
			var presenter = new PrintEvvetiaPresenter(typeof(PrintEvvetiaView), WizardType.Print);
			var view = (PrintEvvetiaView)presenter.View;
			PrintQueue.Instance.Clear();
			// The reader is started for both variants on the disc.
			AutofacBuilder.Get<IReactiveReadService<DataEvvetia>>().Start(numbers.Length);
			// The print loop has peeked the first variant, not yet taken it.
			typeof(PrintEvvetiaPresenter).GetField("_currentEvvetia", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(presenter, PrintQueue.Instance.PeekItem());
			// The watcher must see the disc before it is removed.
			Settle();

			// Removing the disc must pause printing and empty the queue, including the variant the
			// print loop had peeked at.
			Directory.Delete(disc, true);

			Assert.True(Wait(() => view.PrintEvvetiaState == PrintEvvetiaState.Paused && PrintQueue.Instance.CountItem == 0));

			// The disc put back, «Продолжить» finds the queue empty and asks for it: «Повторить».
			InsertDisc(exam, numbers);
			// The private request method is called as «Продолжить» would call it; the window it
			// opens is answered «Повторить» with the disc back in place.
			var request = typeof(PrintEvvetiaPresenter).GetMethod("TryRequestEvvetiaFromCdWindow", BindingFlags.NonPublic | BindingFlags.Instance);
			Assert.True(ClientCoreTests.Answer("Повторить", () => (bool)request.Invoke(presenter, new object[] { numbers.Length })));
			// The queue is refilled with both paths in index order, the peeked variant first.
			Assert.Equal(numbers.Select(x => Path.Combine(disc, x + ".dat")), PrintQueue.Instance.ItemPath);

			// Closing the station: the print step was never on screen.
			typeof(Evvetia.Print.Infrastucture.Configurator).GetMethod("Application_ApplicationExit", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null, EventArgs.Empty });

			// Broken off by the exit, then ended by the print loop once it sees the exit.
			Assert.Contains(view.PrintEvvetiaState, new[] { PrintEvvetiaState.Breaked, PrintEvvetiaState.Exit });
			// The exit also leaves the queue empty.
			Assert.Equal(0, PrintQueue.Instance.CountItem);
		}

		[Fact]
		public void PrinterGoneBetweenVariantsIsReportedAndPrintingStopsWhenTheOperatorDoesNotGoOn()
		{
			var exam = NewExam(SourceType.Cd);
			// One participant means one variant is requested.
			Events.ParticipantsCount = 1;
			// A number of its own: the variant taken stays recorded on this room's exam.
			var number = (Guid.NewGuid().GetHashCode() & 0xFFFFFF).ToString();
			InsertDisc(exam, number);
			LoadKey(exam, number);
			// The print loops of the other tests' presenters wait on the shared handle: this one gets its own.
			typeof(PrintEvvetiaPresenter).GetField("_printerHandler", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Evvetia.Common.Helper.EventHandleLock());
			// Only this fact's presenter waits on the handle set just above.
			var presenter = new PrintEvvetiaPresenter(typeof(PrintEvvetiaView), WizardType.Print);
			var view = (PrintEvvetiaView)presenter.View;
			PrintQueue.Instance.Clear();
			AutofacBuilder.Get<IReactiveReadService<DataEvvetia>>().Start(1);
			// The reader has put the variant on the queue before printing starts.
			Assert.True(Wait(() => PrintQueue.Instance.CountItem == 1));
			// Printing started on the printer, which is gone when the variant is to be sent.
			typeof(PrintEvvetiaPresenter).GetField("_printEvvetiaController", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(presenter, new Evvetia.Print.Client.Core.Core.PrinterControllers.PrintEvvetiaController("PDF"));
			exam.SelectedPrinter = "Removed";

			// The view is hosted in a shown form so SwithPrintMode can run its UI and raise the
			// question.
			using (var form = new Form { ClientSize = view.Size })
			{
				form.Controls.Add(view);
				form.Show();
				// «Вы хотите продолжить печать?» answered No.
				Assert.True(ClientCoreTests.Answer("No", () =>
				{
					// Printing starts, the question is answered No, and the state must turn to
					// Breaked within ten seconds.
					view.SwithPrintMode(PrintEvvetiaState.Printing);
					return Wait(() => view.PrintEvvetiaState == PrintEvvetiaState.Breaked);
				}));
			}
		}

		/// <summary>A new exam of the schedule in the room the tests use, made current.</summary>
		private static ExamInfo NewExam(SourceType source)
		{
			// Takes the first scheduled exam whose subject is not 2. A new ExamInfo is made each
			// call, so every fact has its own current exam in room 77, station 1234, auditorium
			// 12, position 1, printing to "PDF".
			var scheduled = AutofacBuilder.Get<ExamRepository>().GetAllExams().First(e => e.SubjectCode != 2);
			var exam = new ExamInfo(scheduled.WaveCode, scheduled.SubjectCode, scheduled.ExamGlobalId) { SelectedPrinter = "PDF" };
			exam.AuditoriumInfo = new AuditoriumInfo { ExamInfoId = exam.Key, RegionCode = 77, StationCode = 1234, AuditoriumCode = 12, PositionNumber = 1, Source = source };
			// Saving the auditorium makes this exam the current one that Events returns.
			Events.SaveAuditoriumInfo(exam);
			// The chosen drive is cleared, so a drive chosen in an earlier fact does not carry
			// over.
			AutofacBuilder.Get<IConfigurator>().CdRom.SetCdRom(null);
			return exam;
		}

		/// <summary>A disc inserted with the exam's variants of these numbers, listed in its index.</summary>
		private string InsertDisc(ExamInfo exam, params string[] numbers)
		{
			// The same "cdrom" folder is reused, so inserting again rewrites the disc in place.
			var path = Medium("cdrom");
			foreach (var number in numbers)
				File.WriteAllBytes(Path.Combine(path, number + ".dat"), EvvetiaFileWriter.Variant(1, 77, exam.SubjectCode, exam.ExamDateDate, new[] { number }, new byte[16], new byte[32]));
			// The reader follows the index, so variants are queued in the order the numbers are
			// given.
			File.WriteAllLines(Path.Combine(path, "index"), numbers.Select(x => x + ".dat"));
			return path;
		}

		/// <summary>The station's key for the exam's variants of these numbers, loaded.</summary>
		private static void LoadKey(ExamInfo exam, params string[] numbers)
		{
			var key = new KeyExchangeMetadata
			{
				ExamDate = exam.ExamDateDate, RegionCode = 77, StationCode = 1234,
				KeyExchanges = new[] { new KeyExchange { SubjectCode = exam.SubjectCode, PackageNumbers = numbers.Select(x => new KeyPackageNumber { EvvetiaNumber = x }).ToArray() } }
			};
			// SetKey returns true only when it accepts the key, so a refused key fails the fact
			// here.
			Assert.True(AppConfigContainer.SetKey(AutofacBuilder.Get<IBSerializer>().Serialize(key), "key.dat", true));
		}

		/// <summary>A medium inserted: a folder with a file under the media root.</summary>
		private string Medium(string name)
		{
			// A medium is a folder with an empty index file.
			var path = Path.Combine(_media, name);
			Directory.CreateDirectory(path);
			File.WriteAllText(Path.Combine(path, "index"), "");
			return path;
		}

		/// <summary>The step as 007 registers it, shown in a window.</summary>
		private static Form NewCheckRequirements(out CheckRequirementsView view)
		{
			// Dock fill makes the view take the window's client area, which is sized to the view.
			view = new CheckRequirementsView { Dock = DockStyle.Fill };
			var presenter = new CheckRequirementsPresenter(view, WizardType.Print, AutofacBuilder.Get<IPrinterService>(), AutofacBuilder.Get<IPrinterConfiguration>());
			var form = new Form { ClientSize = view.Size };
			form.Controls.Add(view);
			form.Show();
			// DisplayStep fills the rows, and DoEvents handles the pending messages so the texts
			// are in place before they are read.
			presenter.DisplayStep();
			Application.DoEvents();
			return form;
		}

		private static Label Row(Form form, string caption)
		{
			// Searches the first table's labels for an exact caption; Single throws if the caption
			// is missing or appears twice.
			return Descendants(form).OfType<TableLayoutPanel>().First().Controls.OfType<Label>().Single(x => x.Text == caption);
		}

		private static string State(Form form, string caption)
		{
			var row = Descendants(form).OfType<TableLayoutPanel>().First();
			// Each row's controls are the caption, then the button, then the state, so the state
			// is two positions after the caption. For a caption at child index 3, the state is at
			// 5.
			return row.Controls[row.Controls.GetChildIndex(Row(form, caption)) + 2].Text;
		}

		private static void Press(Form form, string caption)
		{
			var row = Descendants(form).OfType<TableLayoutPanel>().First();
			((Button)row.Controls[row.Controls.GetChildIndex(Row(form, caption)) + 1]).PerformClick();
			// The click's effects are handled before the caller reads the row.
			Application.DoEvents();
		}

		private static void Click(Form form, string text)
		{
			// Takes the first button with this text anywhere in the window; First throws if there
			// is none.
			Descendants(form).OfType<Button>().First(b => b.Text == text).PerformClick();
		}

		/// <summary>Runs the action, handing each window it opens to onModal once; message boxes are closed.</summary>
		private static void Answer(Action<Form> onModal, Action action)
		{
			// A modal window is handed to onModal only the first time it is seen, and only if it
			// has an OK or Отмена button. On later ticks, or if it has neither button, it is
			// closed.
			var seen = new HashSet<Form>();
			using (var timer = new System.Windows.Forms.Timer { Interval = 300 })
			{
				// A WinForms timer ticks on the UI thread whenever messages are handled, including
				// inside a modal loop. So the handler runs while action is blocked in a dialog.
				timer.Tick += (s, e) =>
				{
					foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
					{
						if (seen.Add(form) && Descendants(form).OfType<Button>().Any(b => b.Text == "OK" || b.Text == "Отмена"))
							onModal(form);
						else
							form.Close();
					}
				};
				timer.Start();
				// The timer is disposed once action returns, so it stops handling windows after
				// this call.
				action();
			}
		}

		/// <summary>Lets the drive watcher, which looks once a second, see the media as they are now.</summary>
		private static void Settle()
		{
			var watch = System.Diagnostics.Stopwatch.StartNew();
			// 1500 ms is longer than one watcher check, and the wait keeps handling messages so
			// the watcher's events reach the windows.
			Wait(() => watch.ElapsedMilliseconds > 1500);
		}

		/// <summary>Waits for the condition while the window's messages are handled.</summary>
		private static bool Wait(Func<bool> condition)
		{
			// SpinUntil returns false after 10000 ms, and callers assert on that result.
			return SpinWait.SpinUntil(() =>
			{
				Application.DoEvents();
				return condition();
			}, 10000);
		}

		private static IEnumerable<Control> Descendants(Control control)
		{
			// Walks the whole control tree, each parent before its children; it is evaluated
			// lazily at each use.
			return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
		}
	}
}
