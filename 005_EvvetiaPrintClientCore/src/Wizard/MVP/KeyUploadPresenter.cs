using System;
using System.Linq;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Common.WMI;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.ValidationMessage;

namespace Evvetia.Print.Client.Core.Wizard.MVP
{
	/// <summary>
	/// Loading of the access key to the exam materials (a key file or a password key), the room
	/// code and the printer check before printing.
	/// </summary>
	public class KeyUploadPresenter : PrintWizardPresenterBase<IKeyUploadView>
	{
		public KeyUploadPresenter(IKeyUploadView view, WizardType wizardType)
			: base(view, wizardType)
		{
			View.OnAuditoriumCodeChanged += code => Events.ChangeAuditoryCode(code);
			View.OnTestPrint += () =>
			{
				AutofacBuilder.Get<IPrinterService>().TryTestPrint();
				RefreshTestPrintTime();
			};
			View.OnCheckPassword += CheckPassword;
		}

		public override string StepName => "Загрузка ключа доступа к ЭМ";

		public override string Description { get; protected set; } = "Загрузите ключ доступа к ЭМ";

		public override bool ShowActivePrinter => true;

		public override bool KeyUploadIsVisible => true;

		public override void DisplayStep()
		{
			base.DisplayStep();
			var exam = Events.GetExamInfo();
			View.RefreshKeyUploadStatus();
			View.RefreshAuditorium(exam);
			var printer = AutofacBuilder.Get<IConfigurator>().Printer.GetPrinter();
			View.RefreshPrinterSection(printer, AutofacBuilder.Get<IWmiService>().FindLocalPrinters().Contains(printer));
			RefreshTestPrintTime();
			View.RefreshEnableAuditoriumCode();
		}

		/// <summary>Shows when the test page was last sent to the selected printer, if it was.</summary>
		private void RefreshTestPrintTime()
		{
			var date = AutofacBuilder.Get<IPrinterService>().GetTestPrintStatistics()?.LastPrintDate;
			if (date.HasValue)
				View.SetPrintDateText(date.Value);
		}

		/// <summary>Loads a password key; null when it is accepted, else the reason.</summary>
		private EvvetiaValidatorMessage CheckPassword(byte[] content, string fileName)
		{
			return AppConfigContainer.SetKey(content, fileName, true)
				? null
				: AppConfigContainer.GetErrors().FirstOrDefault();
		}
	}
}
