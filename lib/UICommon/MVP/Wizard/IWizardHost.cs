namespace Evvetia.Common.MVP.Wizard
{
    /// <summary>
    /// The form that hosts the wizard steps' views; a step's view reaches it as its ParentForm.
    /// </summary>
    public interface IWizardHost
    {
        /// <summary>Locks the station settings (printer, key, drives) while the step works.</summary>
        void DisableSettings(bool disable);

        /// <summary>Locks the finish-printing command.</summary>
        void DisablePrintComplete(bool disable);

        /// <summary>Locks the Back/Next buttons while a process of the step runs.</summary>
        void DisableNavigation(bool disable);

        /// <summary>Marks the current step as completed or not (Next button, breadcrumb).</summary>
        void SetStepCompleted(bool completed);
    }
}
