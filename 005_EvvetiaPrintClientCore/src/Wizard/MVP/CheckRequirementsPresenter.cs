using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Helper;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Common.WMI;
using Evvetia.Crypto.Interfaces;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Client.Core.Wizard.Dialogs.MVP;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.PdfHelper;

namespace Evvetia.Print.Client.Core.Wizard.MVP
{
	/// <summary>
	/// Technical readiness of the station: the printer, the test and calibration prints, the
	/// readiness protocol, the system date, the token, the free space, the medium of the materials
	/// (disc or flash drive) or the internet package, and the audio device of listening.
	/// </summary>
	public class CheckRequirementsPresenter : PrintWizardPresenterBase<ICheckRequirementsView>
	{
		private readonly IPrinterService _printerService;
		private readonly IPrinterConfiguration _printer;

		public CheckRequirementsPresenter(ICheckRequirementsView view, WizardType wizardType, IPrinterService printerService, IPrinterConfiguration printer)
			: base(view, wizardType)
		{
			_printerService = printerService;
			_printer = printer;
			View.OnReBindPrinters += BindPrinters;
			View.OnPrinterChanged += name => _printer.SetPrinter(name, true);
			View.OnTestPrint += () => Run(() => _printerService.TryTestPrint(), () => View.RefreshTestPrintState(_printerService.GetTestPrintStatistics()));
			View.OnTestRange += () => Run(() => _printerService.TryTestRange(GetPrintRangePage(_printer.GetPrinter(true))), () => View.RefreshRangeTestState(_printerService.GetRangePrintStatistics()));
			View.OnProtokolPrint += () => Run(() => _printerService.PrintTechReadyProtocol(), () => View.RefreshPrintProtokolState(_printerService.GetProtokolPrintStatistics()));
			View.OnSystemDateStateChange += SetSystemDate;
			_printerService.OnTestPrintError += message => View.OnPrintError();
			_printerService.OnTestPrintSuccess += (info, breakByUser) => Record(ActionEnum.Print_TestPage, info, breakByUser);
			_printerService.OnPrintRangeSuccess += (info, breakByUser) => Record(ActionEnum.Print_TestRangePage, info, breakByUser);
			_printerService.OnTechProtokolPrintSuccess += (info, breakByUser) => Record(ActionEnum.Protocol_Printed, info, breakByUser);
			View.OnTestCrypto += CheckCrypto;
			View.OnCdRomSelect += SelectCdRom;
			View.OnRefreshCdRomState += RefreshCdRom;
			View.OnLoadFullPackage += LoadFullPackage;
			View.OnListeningStateChange += SetListening;
			// A medium (a disc or a flash drive) inserted or removed changes the row at once.
			AutofacBuilder.Get<IWMIEvents>().OnVolumeChange += (drive, inserted) => RefreshCdRom();
		}

		public override string StepName => "Техническая подготовка";

		public override string Description { get; protected set; } = "Проверка готовности станции печати";

		public override bool ShowActivePrinter => true;

		public override void DisplayStep()
		{
			base.DisplayStep();
			BindPrinters();
			View.RefreshTestPrintState(_printerService.GetTestPrintStatistics());
			View.RefreshRangeTestState(_printerService.GetRangePrintStatistics());
			View.RefreshPrintProtokolState(_printerService.GetProtokolPrintStatistics());
			View.RefreshSystemDateState(Events.GetExamInfo());
			View.RefreshCryptoState(false);
			View.RefreshFreeSpace();
			// A disc or flash exam has no internet package, an internet one no medium; the OGE one may have either.
			View.SetCdRomEnable(!Events.IsInternet());
			View.SetFullPackageEnable(!Events.IsCd() && !Events.IsUsb());
			RefreshCdRom();
			RefreshFullPackage();
			View.SetListeningEnable(Events.UseListening());
			View.RefresListeningState(Events.GetExamInfo());
			View.RefreshVerification();
		}

		/// <summary>
		/// Калибровочный лист: a page with the printer's
		/// name and the date, to check the margins and scale of the print.
		/// </summary>
		public static byte[] GetPrintRangePage(string printerName)
		{
			var page = PdfHelper.PdfHelper.CreateEmpryDocument(false);
			page = PdfHelper.PdfHelper.AddTextToPdf(page, "Калибровочный лист", 16, 297, 780);
			page = PdfHelper.PdfHelper.AddTextToPdf(page, $"Принтер: {printerName}", 10, 297, 750);
			return PdfHelper.PdfHelper.AddTextToPdf(page, $"Дата печати: {DateTime.Now:dd.MM.yyyy HH:mm}", 10, 297, 735);
		}

		/// <summary>The token is checked by its certificate; the result is kept with the exam.</summary>
		private void CheckCrypto()
		{
			var certificate = AutofacBuilder.Get<ICryptoService>().GetCertificate();
			Events.IsCryptoInstalled = certificate != null;
			Logger.Info(certificate != null ? $"Токен проверен: {certificate.Subject}" : "Токен не найден");
			View.RefreshCryptoState(false);
			View.RefreshVerification();
		}

		/// <summary>
		/// The drive the materials are read from, among the discs (or the flash drives, when the
		/// exam's source is a flash drive) now present.
		/// </summary>
		private void SelectCdRom()
		{
			using (var dialog = new SelectDriveDialog(AutofacBuilder.Get<ICdRomService>().GetCdRomes()))
			{
				if (dialog.ShowDialog(CurrentView) == DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedDrive))
				{
					AutofacBuilder.Get<IConfigurator>().CdRom.SetCdRom(new[] { dialog.SelectedDrive });
					Logger.Info($"Выбран носитель ЭМ {dialog.SelectedDrive}");
				}
			}

			RefreshCdRom();
		}

		/// <summary>Shows the chosen drives that hold a medium now.</summary>
		private void RefreshCdRom()
		{
			var present = AutofacBuilder.Get<ICdRomService>().GetCdRomes();
			View.RefreshCdRomState(AutofacBuilder.Get<IConfigurator>().CdRom.CdRomNames.Where(present.Contains).ToList());
		}

		/// <summary>The internet package chosen by the operator is loaded as the settings dialog does.</summary>
		private void LoadFullPackage()
		{
			var selector = AutofacBuilder.Get<IFullPackageFileSelector>();
			selector.Control.Dock = DockStyle.Fill;
			selector.Clear();
			if (FormViewer.ShowModal(CurrentView, selector.Control, "Загрузка интернет-пакета", null, size: new Size(600, 400)) != DialogResult.OK
			    || !selector.Files.Any())
				return;

			var file = selector.Files.First();
			var name = Path.GetFileName(file.Key);
			try
			{
				PrepareForCheckEMPresenter.SaveFullPackage(AutofacBuilder.Get<IFullPackageManager>(), Events.GetExamInfo(), file);
				Logger.Info("Интернет-пакет загружен: " + name);
			}
			catch (Exception e)
			{
				Logger.Error("Интернет-пакет не загружен: " + name, e);
			}

			RefreshFullPackage();
		}

		private void RefreshFullPackage()
		{
			var exam = Events.GetExamInfo();
			var name = exam == null ? null : Events.GetFullPackage(exam)?.FullPackageFileName;
			View.SwitchFullPackageToState(name != null ? ImageType.Good : ImageType.Warning,
				name ?? AutofacBuilder.Get<ICheckRequirementsUiManager>().NeedToLoadInternetPackageMessage);
		}

		/// <summary>The audio device, its volume and whether the operator heard the check.</summary>
		private void SetListening(bool success, float volume, string device)
		{
			var exam = Events.GetExamInfo();
			if (exam == null)
				return;
			exam.SuccessListeningCheck = success;
			exam.DateListeningCheck = DateTime.Now;
			exam.ListeningVolume = volume;
			exam.ListeningDevice = device;
			Events.SaveAuditoriumInfo(exam);
			View.RefresListeningState(exam);
		}

		private void BindPrinters()
		{
			View.BindPrinters(_printerService.GetLocalPrinters());
			View.RefreshPrinterState();
		}

		private void SetSystemDate(bool success)
		{
			var exam = Events.GetExamInfo();
			if (exam == null)
				return;
			exam.SystemDateSuccess = success;
			Events.SaveAuditoriumInfo(exam);
			View.RefreshSystemDateState(exam);
			View.RefreshVerification();
		}

		/// <summary>
		/// Stores the printer's result of a check; one broken off by the user is stored as failed.
		/// </summary>
		private static void Record(ActionEnum action, PrintDocumentInfo info, bool breakByUser)
		{
			info.PrintDocumentStatus = breakByUser ? PrintDocumentStatus.Error : PrintDocumentStatus.Success;
			info.PrintStatusDate = DateTime.Now;
			Events.LogPrintDone(action, info);
		}

		private void Run(Func<bool> action, Action refresh)
		{
			try
			{
				action();
			}
			catch (PrinterUnavailableException ex)
			{
				Logger.Error(ex.Message, true);
				View.OnPrintError();
			}

			refresh();
			View.RefreshVerification();
		}
	}
}
