using System.Windows.Forms;

namespace Evvetia.Common.MVP.UI.Dialogs
{
    /// <summary>
    /// Fixed modal dialog hosting one content control, centred on its owner.
    /// </summary>
    public class ContentForm : Form
    {
        public ContentForm(Control content)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            Controls.Add(content);
        }
    }
}
