namespace Evvetia.Common.MVP.Wizard
{
    /// <summary>
    /// View of a wizard step.
    /// </summary>
    public interface IWizardView
    {
        /// <summary>True when the step's input is complete; with <paramref name="checkMsg"/> the gaps are shown to the user.</summary>
        bool ValidateForm(bool checkMsg);
    }
}
