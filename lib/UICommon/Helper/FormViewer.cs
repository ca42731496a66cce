using System.Drawing;
using System.Windows.Forms;
using Evvetia.Common.MVP.UI.Dialogs;

namespace Evvetia.Common.Helper
{
    /// <summary>
    /// Shows a control in a modal form owned by a parent control. The content sets the result
    /// through its ParentForm.DialogResult; the content stays usable after the form closes.
    /// </summary>
    public static class FormViewer
    {
        public static DialogResult ShowModal(Control parent, Control content, string title, Icon icon,
            FormBorderStyle border = FormBorderStyle.FixedDialog, Size size = default(Size))
        {
            using (var form = new ContentForm(content) { Text = title, FormBorderStyle = border, ShowInTaskbar = false })
            {
                if (icon != null)
                {
                    form.Icon = icon;
                    form.ShowIcon = true;
                }

                form.ClientSize = size.IsEmpty ? content.Size : size;
                try
                {
                    return form.ShowDialog(parent);
                }
                finally
                {
                    form.Controls.Remove(content);
                }
            }
        }
    }
}
