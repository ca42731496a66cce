/*
 * Builds an EgePrintItem row for a printed document, copying its name, pack number and blank
 * registration number. The break-after-print control shows only when requested and the document's
 * image type is Text.
 */
namespace Evvetia.Print.Client.Core.Services
{
    using System.Windows.Forms;

    using Evvetia.Print.Client.Core.Wizard.Controls;
    using Evvetia.Print.Datasource.Data;

    class EgePrintItemManager : IPrintItemManager
    {
        public PrintItem GetPrintItem(PrintDocumentInfo info, bool showBreakAfterPrint)
        {
            return new EgePrintItem
                       {
                           Name = info.DocumentName,
                           PackNumber = info.EvvetiaNumber,
                           Kimname = info.DocumentName,
                           Dock = DockStyle.Top,
                           RegistrationBlank = info.BlankRegistrationNumber,
                           ShowBreakAfterPrint = showBreakAfterPrint && info.ImageType == ImageType.Text,
                           ActiveBreakAfterPrint = true
                       };
        }
    }
}
