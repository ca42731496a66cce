namespace Evvetia.Common.MVP.Wizard
{
    /// <summary>
    /// The wizard a step belongs to.
    /// </summary>
    public enum WizardType
    {
        Print,
        CheckToken
    }
}
