using System.Windows.Forms;

namespace Evvetia.Common.MVP.Wizard
{
    /// <summary>
    /// A step of the wizard as its host and <see cref="WizardNavigator"/> see it.
    /// </summary>
    public interface IWizardStep
    {
        string StepName { get; }

        string Description { get; }

        bool FinishPrintIsVisible { get; }

        bool ShowActivePrinter { get; }

        bool WizardButtonsIsVisible { get; }

        bool ChangePrinterIsVisible { get; }

        bool KeyUploadIsVisible { get; }

        bool ScanIsVisible { get; }

        bool SetListenigDeviceIsVisible { get; }

        bool WizardBreadcumbIsVisible { get; }

        bool ShowActiveAudioDevice { get; }

        /// <summary>Reached only by going to it by type or name, never by Next/Back order.</summary>
        bool IsDirectOnly { get; }

        bool IsStepCompleted { get; }

        WizardType WizardType { get; }

        Control CurrentView { get; }

        WizardNavigator Navigator { get; set; }

        void DisplayStep();

        bool TryToBack();

        bool TryToNext();

        bool TryToClose(string stationName);
    }
}
