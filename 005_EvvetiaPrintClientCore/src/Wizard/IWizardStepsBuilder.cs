using System;
using Evvetia.Common.MVP.Wizard;

namespace Evvetia.Print.Client.Core.Wizard
{
	/// <summary>
	/// Builds the steps of the station's wizard.
	/// </summary>
	public interface IWizardStepsBuilder
	{
		WizardNavigator Navigator { get; }

		/// <summary>The step of the given presenter type; null when the wizard has none.</summary>
		IWizardStep GetControl(Type presenterType);
	}
}
