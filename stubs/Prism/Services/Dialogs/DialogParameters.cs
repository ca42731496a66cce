// Stand-in for Prism (Prism.Wpf, not served): Prism.Services.Dialogs.DialogParameters, the parameter bag
// IExportService.ShowSummary hands to a dialog. Callers use only the type.
namespace Prism.Services.Dialogs
{
    /// <summary>
    /// Named values passed to a dialog.
    /// </summary>
    public class DialogParameters
    {
    }
}
