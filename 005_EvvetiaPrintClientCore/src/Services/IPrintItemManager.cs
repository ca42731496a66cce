using Evvetia.Entities.Entity;
using Evvetia.Print.Client.Core.Wizard.Controls;
using Evvetia.Print.Datasource.Data;

namespace Evvetia.Print.Client.Core.Services;

/// <summary>
/// Сервис для управления группой напечатанных КИМ
/// </summary>
internal interface IPrintItemManager
{
    /// <summary>
    /// showBreakAfterPrint is passed through to the PrintItem being built for this document.
    /// </summary>
    PrintItem GetPrintItem(PrintDocumentInfo info, bool showBreakAfterPrint);
}
