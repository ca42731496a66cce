using System;
using System.Drawing;
using System.Linq;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.PdfHelper;

namespace Evvetia.Print.Client.Core.Wizard.MVP
{
	/// <summary>
	/// Technical readiness of the station: the printer, the test and calibration prints, the
	/// readiness protocol and the system date.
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
