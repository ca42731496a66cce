/*
 * Tests that drive UI and system helpers end to end: a waiting form run on its own STA thread, a
 * wizard view's start and end calls, a printer and media service against a real CUPS queue and a
 * watched folder, a machine hash, wizard step navigation and station validation. Small nested
 * stubs supply a counting view, a view whose validity the test sets, three wizard steps and a
 * logger that drops everything. The tests need an X display, the lp command with a queue named
 * PDF, and a writable temp directory.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Evvetia.Common.Helper;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Common.WMI;
using Xunit;

namespace Tests
{
	public class UiTests
	{
		// Needs an X display (xvfb-run) for the form.
		[Fact]
		public void WaitingFormRunsWorkAndClosesWhenItEnds()
		{
			var ran = false;
			var waiting = new WaitingForm(false);
			// On a thread of its own: Mono posts the quit of an earlier test's Application.Exit to
			// the queue of the thread that first used the display, which would end this dialog.
			var thread = new Thread(() => waiting.Run(null, "Подождите ...", () => { Thread.Sleep(300); ran = true; }));
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			// The join is bounded, so a dialog that never closes fails the assertions below after
			// 30 seconds instead of hanging the run.
			thread.Join(TimeSpan.FromSeconds(30));
			Assert.True(ran);
			// The form being hidden after Run returns shows the dialog closed itself once the work
			// finished.
			Assert.False(waiting.Visible);
		}

		// Configurator and PrepareForCheckEMPresenter close the form from the work's continuation,
		// which may come before Run: Run must then not wait for ever.
		[Fact]
		public void WaitingFormClosedBeforeRunDoesNotWait()
		{
			var waiting = new WaitingForm(false);
			waiting.Close();
			var watch = Stopwatch.StartNew();
			waiting.Run(null, "Подождите ...");
			// Five seconds is far above a normal return, so passing means Run saw the earlier
			// Close and did not block.
			Assert.True(watch.Elapsed < TimeSpan.FromSeconds(5));
		}

		// KeyUploadView: the process ends with EndProcess, unless the work broke it (it then ended itself).
		[Fact]
		public void ViewProcessEndsWithEndProcessUnlessBroken()
		{
			var view = new CountingView();
			view.Processor.RunProcess(() => { });
			// The end is polled for up to 5000 ms rather than checked at once, so the test does
			// not depend on when EndProcess runs.
			Assert.True(SpinWait.SpinUntil(() => view.Ended == 1, 5000));

			view.Processor.RunProcess(() => view.Processor.BreakProcess());
			Assert.True(SpinWait.SpinUntil(() => !view.Processor.InProgress, 5000));
			// The pause gives a late EndProcess time to arrive, so the counts prove it never came:
			// two runs started (2) and only the unbroken one ended (1).
			Thread.Sleep(200);
			Assert.Equal(2, view.Started);
			Assert.Equal(1, view.Ended);
		}

		[Fact]
		public void WmiServiceListsCupsPrinterFindsAndCancelsJobAndReportsMemory()
		{
			var wmi = new WmiService(new TestLogger(), withUsb: true);
			Assert.Contains("PDF", wmi.FindLocalPrinters());
			Assert.True(wmi.PhysicalMemory() > 512);

			var document = Guid.NewGuid().ToString();
			var file = Path.GetTempFileName();
			File.WriteAllText(file, "test");
			// -H hold keeps the job in the queue so it can be found, and -t sets its title to the
			// GUID that ExistPrintJob and CancelDocumentPrinting look up. WaitForExit makes sure
			// the job is queued before the check.
			Process.Start(new ProcessStartInfo("lp", $"-d PDF -H hold -t {document} {file}") { UseShellExecute = false, RedirectStandardOutput = true }).WaitForExit();

			Assert.True(wmi.ExistPrintJob(document));
			wmi.CancelDocumentPrinting(document);
			Assert.False(wmi.ExistPrintJob(document));
		}

		[Fact]
		public void WmiEventsRaisesVolumeArrivalAndRemoval()
		{
			var media = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
			Directory.CreateDirectory(media);
			var old = Environment.GetEnvironmentVariable("WMIHOST_MEDIA");
			// The service is pointed at a fresh temp folder through this variable. The finally
			// block restores the old value, or removes it if it was null.
			Environment.SetEnvironmentVariable("WMIHOST_MEDIA", media);
			try
			{
				var seen = new List<Tuple<string, bool>>();
				var events = new WMIEvents();
				// Events arrive on another thread, so the handler and the polling lambdas share
				// the list only under the lock.
				events.OnVolumeChange += (drive, arrived) => { lock (seen) seen.Add(Tuple.Create(drive, arrived)); };

				var disc = Path.Combine(media, "cdrom");
				Directory.CreateDirectory(disc);
				File.WriteAllText(Path.Combine(disc, "index.xml"), "");
				// Tuples compare by value, so a new tuple with the same path and flag matches the
				// recorded one.
				Assert.True(SpinWait.SpinUntil(() => { lock (seen) return seen.Contains(Tuple.Create(disc, true)); }, 5000));
				Assert.Contains(disc, new WmiService(new TestLogger()).FindRealCdDrivesLetters());

				Directory.Delete(disc, true);
				Assert.True(SpinWait.SpinUntil(() => { lock (seen) return seen.Contains(Tuple.Create(disc, false)); }, 5000));
				events.Dispose();
			}
			finally
			{
				Environment.SetEnvironmentVariable("WMIHOST_MEDIA", old);
				Directory.Delete(media, true);
			}
		}

		[Fact]
		public void UniqueHashIsStableOnOneMachine()
		{
			var first = WmiUtility.GetUniqueHash(out var value1);
			var second = WmiUtility.GetUniqueHash(out var value2);
			Assert.Equal(first, second);
			Assert.Equal(value1, value2);
			// The stored hash is stable across calls, and a freshly made one must differ from it.
			Assert.NotEqual(first, WmiUtility.GetNewUniqueHash(out _));
		}

		[Fact]
		public void WizardNextSkipsDirectOnlyStepsAndBackReturnsToTheStepShownBefore()
		{
			var navigator = new WizardNavigator();
			var first = new FirstStep();
			var direct = new DirectStep();
			var last = new LastStep();
			navigator.Add(first);
			navigator.Add(direct);
			navigator.Add(last);
			var displayed = new List<IWizardStep>();
			navigator.StepDisplayed += displayed.Add;

			// Trace: first is shown. Next fails while invalid. Once valid, Next skips the
			// direct-only step and lands on last. Go jumps to direct, and Back returns to last,
			// the step shown before it, not to first.
			navigator.Show(first);
			first.View.Valid = false;
			Assert.False(first.TryToNext());
			Assert.Same(first, navigator.Current);

			first.View.Valid = true;
			Assert.True(first.TryToNext());
			Assert.Same(last, navigator.Current);

			Assert.True(last.Go(typeof(DirectStep).FullName));
			Assert.Same(direct, navigator.Current);
			Assert.True(direct.TryToBack());
			Assert.Same(last, navigator.Current);
			Assert.Equal(new IWizardStep[] { first, last, direct, last }, displayed);
		}

		// Scanner.Engine.Dto.Station rests on the base's annotation check and change notification.
		[Fact]
		public void StationIsValidOnlyWithCodesInRangeAndNotifiesOnlyOnChange()
		{
			var station = new Scanner.Engine.Dto.Station { Msu = 1, Ppe = 1, ComputerNumber = 1 };
			var changes = new List<string>();
			station.PropertyChanged += (s, e) => changes.Add(e.PropertyName);

			// Region is still unset, so the station is invalid. 100 is rejected and 7 accepted.
			// The second 7 raises no event, which leaves two "Region" entries.
			Assert.False(station.IsValid());
			station.Region = 100;
			Assert.False(station.IsValid());
			station.Region = 7;
			station.Region = 7;
			Assert.True(station.IsValid());
			Assert.Equal(new[] { "Region", "Region" }, changes);
		}

		private class CountingView : WizardViewBase
		{
			public int Started;
			public int Ended;

			public override void StartProcess() => Started++;

			public override void EndProcess() => Ended++;
		}

		private class TestView : IWizardView
		{
			/// <summary>
			/// The test flips this flag so that ValidateForm blocks or allows the step change.
			/// </summary>
			public bool Valid = true;

			public bool ValidateForm(bool checkMsg) => Valid;
		}

		private abstract class TestStep : PrintWizardPresenterBase<TestView>
		{
			protected TestStep() : base(typeof(TestView), WizardType.Print) { }

			public override string StepName => GetType().Name;

			/// <summary>
			/// Exposes the protected ToStep so the test can jump to a step by name.
			/// </summary>
			public bool Go(string name) => ToStep(name);
		}

		private class FirstStep : TestStep { }

		private class DirectStep : TestStep
		{
			public override bool IsDirectOnly => true;
		}

		private class LastStep : TestStep { }

		/// <summary>
		/// Discards every message. Only GetLogPath returns a real value, the temp directory.
		/// </summary>
		private class TestLogger : ILogger
		{
			public void Info(string message) { }
			public void Info(string format, params object[] args) { }
			public void Debug(string message) { }
			public void Error(string message) { }
			public void Error(Exception ex) { }
			public void Error(Exception ex, bool expected) { }
			public void Error(string message, bool expected) { }
			public void Error(string message, Exception ex) { }
			public void LoggerState(object sender, string method) { }
			public void LoggerState(string sender, string text, bool state) { }
			public void LoggerState(object sender, string method, bool state, string description) { }
			public string GetLogPath() => Path.GetTempPath();
		}
	}
}
