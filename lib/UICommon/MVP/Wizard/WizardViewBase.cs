using System.Windows.Forms;

namespace Evvetia.Common.MVP.Wizard
{
    /// <summary>
    /// Base of the wizard step views. Its process (see <see cref="Processor"/>) locks the wizard's
    /// navigation while it runs; the settings and print-complete locks and the step's completion are
    /// passed to the hosting form (<see cref="IWizardHost"/>).
    /// </summary>
    public class WizardViewBase : UserControl, IWizardView
    {
        public WizardViewBase()
        {
            Processor = new ViewProcessor(this);
        }

        public ViewProcessor Processor { get; }

        public WizardViewLogger Logger { get; } = new WizardViewLogger();

        private IWizardHost Host => ParentForm as IWizardHost;

        /// <summary>A view with nothing to check is always valid.</summary>
        public virtual bool ValidateForm(bool showMessages)
        {
            return true;
        }

        public virtual void StartProcess()
        {
            UseWaitCursor = true;
            Host?.DisableNavigation(true);
        }

        public virtual void EndProcess()
        {
            UseWaitCursor = false;
            Host?.DisableNavigation(false);
        }

        public virtual void SetStepCompleted(bool completed)
        {
            Host?.SetStepCompleted(completed);
        }

        protected void DisableWizardSettings(bool disable)
        {
            Host?.DisableSettings(disable);
        }

        protected void DisableWizardPrintComplete(bool disable)
        {
            Host?.DisablePrintComplete(disable);
        }

        protected void BreakProcess()
        {
            Processor.BreakProcess();
        }
    }
}
