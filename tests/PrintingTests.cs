/*
 * Integration tests of the print wizard on a test exam: a pause while printing, confirming and
 * rejecting copies, the additional print run, the protocol data and the key-upload step.
 * PrintingFixture adds one UI manager type from the OGE client assembly before the container is
 * built. The tests share static state through Events, the repositories and AutofacBuilder, so they
 * sit in one xUnit collection, which runs them one at a time, and each begins with NewCurrentExam.
 * PrintAndAnswer logs a copy as sent and answers its confirmation, and counts are then read back
 * through new CdRomUtils instances. Private members are reached through reflection, and the UI
 * tests show real forms and press their controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Autofac;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Creator;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Entities.Entity;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Core.PrinterControllers;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard.Enum;
using Evvetia.Print.Client.Core.Wizard.MVP;
using Evvetia.Print.Client.Core.Wizard.View;
using Evvetia.Print.Client.Oge.Services;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Repository;
using Evvetia.Serializer.Serializer;
using Evvetia.ValidationMessage;
using Evvetia.ValidationMessage.Enums;
using Tests.Helpers;
using Xunit;

namespace Tests
{
	/// <summary>The part 005 services as in <see cref="ClientCoreFixture"/>, with the OGE wording of the end-of-print step.</summary>
	public class PrintingFixture : ClientCoreFixture
	{
		/// <summary>
		/// The registration is hooked to OnInit before Init is called, so the container built here
		/// resolves IAdditionalPrintUiManager to the OGE type.
		/// </summary>
		public PrintingFixture()
		{
			var oge = typeof(DemoEvvetiaResourceService).Assembly;
			// The type is looked up by its full name in the assembly that holds
			// DemoEvvetiaResourceService.
			AutofacBuilder.OnInit += builder => builder.RegisterType(oge.GetType("Evvetia.Print.Client.Oge.UiSettings.AdditionalPrintUiManager")).As<IAdditionalPrintUiManager>();
			AutofacBuilder.Init();
		}
	}

	/// <summary>Printing of the variants: stop, rejected copies, the additional run, protocol 23 and the key step.</summary>
	[Collection("Static configuration")]
	public class PrintingTests : IClassFixture<PrintingFixture>
	{
		/// <summary>
		/// xUnit creates the fixture once for this class and hands the same instance to every test.
		/// </summary>
		private readonly PrintingFixture _fixture;

		public PrintingTests(PrintingFixture fixture)
		{
			_fixture = fixture;
		}

		/// <summary>A copy sent to the printer (as the print controller records it), then confirmed or rejected by the operator.</summary>
		private static void PrintAndAnswer(string name, string answer)
		{
			// Logged under the Print action as not confirmed, with the package number that
			// GetKimsMaxPackage returns for this name.
			var info = Events.AddOrUpdatePrintDocumentInfo(ActionEnum.Print, name, Events.GetKimsMaxPackage(name), PrintDocumentStatus.NotConfirmed, ImageType.NotBing, "Не подтвержден");
			using (var form = new Form())
			{
				form.Show();
				// ConfirmEvvetia is run with the shown form as owner, and answer, "Да" or "Нет",
				// is the operator's reply to it.
				ClientCoreTests.Answer(answer, () => UIPrintCommon.ConfirmEvvetia(form, info));
			}
		}

		[Fact]
		public void VariantDecryptedWhilePrintingIsPausedIsNotSentUntilPrintingResumes()
		{
			// One participant, so one copy is owed.
			var exam = _fixture.NewCurrentExam(participants: 1);
			var blank = Evvetia.Print.PdfHelper.PdfHelper.CreateEmpryDocument(false);
			// The decrypted content wraps an OGE-20 image with one blank-number row for 0201004
			// and the same blank PDF for the blanks and the variant.
			var decrypted = EvvetiaFileWriter.Content("<meta/>", EvvetiaFileWriter.Oge20(new Oge20MetaData
			{
				RegionCode = 77, ExamDate = exam.ExamDateDate, VariantCode = "1", SubjectCode = exam.SubjectCode, BlankR = blank, Blank1 = blank, CheckPage = blank,
				BlankNumbers = new[] { new BlankNumbers { EvvetiaNumber = "0201004", BarcodeR = "1234567890123", BarcodeAB = "2234567890123" } }
			}, blank));
			// The presenter's constructor would start its print loop, which waits on a handle shared by
			// every presenter of the run: the document step is taken on its own.
			var presenter = (PrintEvvetiaPresenter)FormatterServices.GetUninitializedObject(typeof(PrintEvvetiaPresenter));
			// No constructor ran on the presenter, so every field the document step reads is set
			// by hand below.
			var view = new PrintEvvetiaView();
			var sent = new List<string>();
			var controller = new PrintEvvetiaController("PDF");
			// Each document the controller finishes adds its name, so sent lists what the
			// controller actually sent.
			controller.OnPageDone += info =>
			{
				sent.Add(info.DocumentName);
				return false;
			};
			// View is set through its backing field, which is declared on the generic base class,
			// so that type must be named for GetField to find it.
			SetField(presenter, typeof(PrintWizardPresenterBase<Evvetia.Print.Client.Core.Wizard.MVP.Interfaces.IPrintEvvetiaView>), "<View>k__BackingField", view);
			SetField(presenter, typeof(PrintEvvetiaPresenter), "_printEvvetiaController", controller);
			// The variant 0201004 is placed at position 1.
			SetField(presenter, typeof(PrintEvvetiaPresenter), "_positionEvvetia", new Dictionary<string, int> { { "0201004", 1 } });
			SetField(presenter, typeof(PrintEvvetiaPresenter), "_currentEvvetia", new DataEvvetia { EvvetiaName = "0201004", DiskPathEvvetia = "disc/0201004.dat" });
			// ProcessDecryptedEvvetia is private, so it is found and invoked through reflection.
			var process = typeof(PrintEvvetiaPresenter).GetMethod("ProcessDecryptedEvvetia", BindingFlags.NonPublic | BindingFlags.Instance);
			// The states as «Прервать» (Paused while the question is open) and «Нет» (Printing again) set them;
			// SwithPrintMode would also release the waiting loop.
			var state = typeof(PrintEvvetiaView).GetField("_printEvvetiaState", BindingFlags.NonPublic | BindingFlags.Instance);

			state.SetValue(view, PrintEvvetiaState.Paused);
			// While paused, the step returns false and sends nothing.
			Assert.False((bool)process.Invoke(presenter, new object[] { decrypted }));
			Assert.Empty(sent);

			state.SetValue(view, PrintEvvetiaState.Printing);
			// The same bytes processed again after resuming are sent, exactly once.
			Assert.True((bool)process.Invoke(presenter, new object[] { decrypted }));
			Assert.Equal(new[] { "0201004" }, sent);
		}

		[Fact]
		public void CopyRejectedAtConfirmationCountsAsOneFailedPrintedCopyOnEveryStep()
		{
			// Three participants, so one rejection still leaves copies owed.
			_fixture.NewCurrentExam(participants: 3);

			PrintAndAnswer("0201001", "Да");
			PrintAndAnswer("0201002", "Нет");

			// Counts are read from a new instance made after both answers.
			var counts = new CdRomUtils(false);
			// The complete and protocol steps' statistics ("main: printed/failed") and the protocol's counts form.
			Assert.Equal("1/1", $"{counts.PrintedMainEvvetiaCount}/{counts.PrintedFailMainEvvetiaCount}");
			// The rejected copy also counts as processed without a warning.
			Assert.Equal(2, counts.ProcessedEvvetiaWithoutWarningCount);
			// The rejected copy is still owed.
			Assert.Equal(2, counts.NeedToPrintEvvetiaCount);
			// The rejection shows under the PrintEvvetia action, while PrintAndAnswer logged the
			// copy under Print.
			Assert.Equal("Забракован", Events.GetPrintDocumentInfo(ActionEnum.PrintEvvetia, "0201002").StatusMessage);
		}

		[Fact]
		public void AdditionalPrintOpensARunWhoseCopiesAreCountedAsAdditional()
		{
			// One participant, so a single confirmed copy covers the exam.
			_fixture.NewCurrentExam(participants: 1);
			try
			{
				PrintAndAnswer("0201001", "Да");
				Assert.Equal(0, new CdRomUtils(false).NeedToPrintEvvetiaCount);
				// The complete step's presenter is built with its view type, so the view's private
				// handler can be taken from presenter.View.
				var presenter = new PrintEvvetiaCompletePresenter(typeof(PrintEvvetiaCompleteView), WizardType.Print);

				// «Дополнительная печать»
				((Action)typeof(PrintEvvetiaCompleteView).GetField("OnAdditionalPrint", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(presenter.View))();

				// The new run starts with no participants, and printing is no longer complete.
				var run = Events.GetNotCompletedAdditionalPrintInfo();
				Assert.Equal(0, run.ParticipantsCount);
				Assert.False(Events.IsPrintComplete);
				// The token step stores the count the operator enters.
				run.ParticipantsCount = 2;
				Events.SaveAdditionalPrintInfo(run);
				// Saving a count of 2 makes two copies owed again.
				Assert.Equal(2, new CdRomUtils(false).NeedToPrintEvvetiaCount);

				PrintAndAnswer("0201002", "Да");

				var counts = new CdRomUtils(false);
				// The copy confirmed during the run counts as additional, leaves one copy owed and
				// adds one to the run's PrintedCount.
				Assert.Equal(1, counts.PrintedAdditionalEvvetiaCount);
				Assert.Equal(1, counts.NeedToPrintEvvetiaCount);
				Assert.Equal(1, Events.GetNotCompletedAdditionalPrintInfo().PrintedCount);
			}
			finally
			{
				// The exams of these tests share one scheduled exam, and so its additional runs.
				AutofacBuilder.Get<AdditionalPrintInfoRepository>().Delete();
			}
		}

		[Fact]
		public void Protocols23And2301CarryTheExamTheTimesAndThePrintedCopies()
		{
			// Two participants, matching the expected ParticipantCount of "2".
			var exam = _fixture.NewCurrentExam(participants: 2);
			// Set as the string the protocol must echo back unchanged.
			Events.StartPrintTime = "09:05";
			PrintAndAnswer("0201001", "Да");
			PrintAndAnswer("0201002", "Нет");
			// The counts form's result.
			Events.SaveEvvetiaProtokolData(new EvvetiaProtokolData { ProcessedKimsCount = "2", UsedCount = "1", KimsDefectedCount = "1" });

			// Both reasons are run to check that the fields come out the same for each.
			foreach (var reason in new[] { EndExamReason.None, EndExamReason.Complete })
			{
				// Only the controller's constructor is called; the assertions then read back what
				// was stored.
				Events.GetEvvetiaProtokolData().Reason = reason;
				new EvvetiaProtocolPrintController(AutofacBuilder.Get<Evvetia.Print.Client.Core.Wizard.Configuration.IConfigurator>(), AutofacBuilder.Get<IPrinterService>());

				var data = Events.GetEvvetiaProtokolData();
				// The station is padded to four digits as "0012", the subject to two digits, and
				// the date is written as dd.MM.yyyy.
				Assert.Equal(new[] { "77", "1234", "0012", exam.SubjectCode.ToString("00"), exam.ExamDateDate.ToString("dd.MM.yyyy"), "PDF", "09:05", "2", "1" },
					new[] { data.RegionCode, data.StationCode, data.AuditoriumCode, data.SubjectCode, data.ExamDate, data.PrintersNames, data.StartPrintTime, data.ParticipantCount, data.KimsDefectedCount });
				Assert.False(string.IsNullOrEmpty(data.SubjectName));
				// IsBad is empty for the confirmed copy and "Забракован" for the rejected one.
				Assert.Equal(new[] { "0201001:", "0201002:Забракован" }, data.AllKims.Select(x => x.EvvetiaName + ":" + x.IsBad));

			}
		}

		[Fact]
		public void KeyStepShowsTheTestPrintTimeAndOnlyThePrinterFoundState()
		{
			_fixture.NewCurrentExam();
			var sent = new DateTime(2026, 5, 20, 8, 41, 7);
			// A test page logged as sent successfully at a fixed time, which the step must show to
			// the second.
			Events.LogPrintDone(ActionEnum.Print_TestPage, new PrintDocumentInfo("PDF") { DocumentName = "Тестовая страница", PrintDate = sent, PrintDocumentStatus = PrintDocumentStatus.Success });
			var view = new KeyUploadView(AutofacBuilder.Get<Evvetia.Print.Client.Core.Common.IFullPackageManager>()) { Dock = DockStyle.Fill };
			var presenter = new KeyUploadPresenter(view, WizardType.Print);

			// The form is sized to the view so that all its labels fit.
			using (var form = new Form { ClientSize = view.Size })
			{
				form.Controls.Add(view);
				form.Show();
				StartTests.CloseMessageBoxes(presenter.DisplayStep);
				// DoEvents lets the view process pending messages before its labels are read.
				Application.DoEvents();

				// Only visible labels count, so a hidden "не найден" label does not fail the last
				// check.
				var shown = ClientCoreTests.Descendants(view).OfType<Label>().Where(x => x.Visible).Select(x => x.Text).ToList();
				Assert.Contains("Отправлено на печать 20.05.2026 08:41:07", shown);
				Assert.Contains("PDF (найден)", shown);
				Assert.DoesNotContain(shown, x => x.Contains("не найден"));
			}

			// A loaded key sets the room code, which the OGE station (no scanning) keeps to itself.
			Events.ChangeAuditoryCode(12);
		}

		[Fact]
		public void KeyStepShowsWhyAKeyForAnotherStationIsRefused()
		{
			var exam = _fixture.NewCurrentExam();
			// As on the OGE station, whose exams read their package as OGE_20.
			exam.AuditoriumInfo.Source = Evvetia.Print.Datasource.Enum.SourceType.OGE_20;
			// Saved so that the step reads the exam with the OGE_20 source.
			Events.SaveAuditoriumInfo(exam);
			// The key on a flash drive, the folder the step's file dialog opens in.
			var media = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			var oldMedia = Environment.GetEnvironmentVariable("WMIHOST_MEDIA");
			Environment.SetEnvironmentVariable("WMIHOST_MEDIA", media);
			var file = Path.Combine(Directory.CreateDirectory(Path.Combine(media, "flash")).FullName, "key.dat");
			// Date, region and subject match the exam, so station 4321 is the only field that
			// differs.
			File.WriteAllBytes(file, AutofacBuilder.Get<IBSerializer>().Serialize(new KeyExchangeMetadata
			{
				ExamDate = exam.ExamDateDate, RegionCode = 77, StationCode = 4321,
				KeyExchanges = new[] { new KeyExchange { SubjectCode = exam.SubjectCode } }
			}));
			var view = new KeyUploadView(AutofacBuilder.Get<Evvetia.Print.Client.Core.Common.IFullPackageManager>()) { Dock = DockStyle.Fill };
			var presenter = new KeyUploadPresenter(view, WizardType.Print);

			try
			{
				using (var form = new Form { ClientSize = view.Size })
				{
					form.Controls.Add(view);
					form.Show();
					StartTests.CloseMessageBoxes(presenter.DisplayStep);
					// The operator types the key's path in the file dialog and opens it.
					using (var timer = new Timer { Interval = 300 })
					{
						// On each tick, every open modal form gets the key's path typed into its
						// editable combo box and its Open button pressed.
						timer.Tick += (s, e) =>
						{
							foreach (var dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
							{
								ClientCoreTests.Descendants(dialog).OfType<ComboBox>().First(x => x.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
								ClientCoreTests.Descendants(dialog).OfType<Button>().Single(x => x.Text == "Open").PerformClick();
							}
						};
						// The timer starts before the click because the click does not return
						// while the modal dialog is open; the dialog's message loop still fires
						// the ticks.
						timer.Start();
						ClientCoreTests.Descendants(view).OfType<Button>().Single(x => x.Text == "Выбрать файл").PerformClick();
					}

					// The expected text is the validator's own message for a key issued to a
					// different station.
					var reason = EvvetiaValidatorMessage.GetByCode(ValidatorMessageTypes.Error_DifferentStation).ToString();
					// The refusal is polled for up to 10 seconds, pumping messages between checks
					// so the view can update.
					Assert.True(System.Threading.SpinWait.SpinUntil(() =>
					{
						Application.DoEvents();
						return ClientCoreTests.Descendants(view).OfType<Label>().Any(x => x.Text == reason);
					}, 10000));
					// The status label starts with the refusal wording followed by the key's path.
					Assert.Contains(ClientCoreTests.Descendants(view).OfType<Label>(), x => x.Text.StartsWith("Ключ доступа к ЭМ не загружен: " + file));
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("WMIHOST_MEDIA", oldMedia);
				Directory.Delete(media, true);
			}
		}

		private static void SetField(object target, Type type, string name, object value)
		{
			// GetField with NonPublic and Instance finds only private fields declared on that
			// exact type, so callers must pass the declaring type; a wrong name returns null and
			// SetValue then throws.
			type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		}
	}
}
