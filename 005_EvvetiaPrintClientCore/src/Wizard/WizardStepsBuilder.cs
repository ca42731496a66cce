using System;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Print.Client.Core.Wizard.MVP;
using Evvetia.Print.Client.Core.Wizard.View;

namespace Evvetia.Print.Client.Core.Wizard
{
	/// <summary>
	/// The OGE order: room and exam, technical readiness, access key, token check, printing, the
	/// end of printing, the protocol. Listening is reached only from the token and completion
	/// steps.
	/// </summary>
	public class WizardStepsBuilder : IWizardStepsBuilder
	{
		private WizardNavigator _navigator;

		public WizardNavigator Navigator => _navigator ?? (_navigator = Build());

		public IWizardStep GetControl(Type presenterType)
		{
			return Navigator.Find(presenterType);
		}

		private static WizardNavigator Build()
		{
			var navigator = new WizardNavigator();
			navigator.Add(AutofacBuilder.Get<AuditoriumInfoPresenter>());
			navigator.Add(AutofacBuilder.Get<CheckRequirementsPresenter>());
			navigator.Add(AutofacBuilder.Get<KeyUploadPresenter>());
			navigator.Add(AutofacBuilder.Get<CheckTokenPresenter>());
			navigator.Add(new PrintEvvetiaPresenter(typeof(PrintEvvetiaView), WizardType.Print));
			navigator.Add(new PrintEvvetiaCompletePresenter(typeof(PrintEvvetiaCompleteView), WizardType.Print));
			navigator.Add(new PrintProtokolPresenter(typeof(PrintProtokolView), WizardType.Print));
			navigator.Add(new ListeningPresenter(typeof(ListeningView), WizardType.Print));
			return navigator;
		}
	}
}
