using System.Drawing;
using System.Windows.Forms;
using Evvetia.Common.MVP.UI.Dialogs;

namespace UICommon
{
    /// <summary>
    /// Builds modal forms around content controls.
    /// </summary>
    public static class DialogService
    {
        public class BuildFormArg
        {
            public string Title { get; set; }

            public bool AutoSize { get; set; }
        }

        public static class BuilderForm
        {
            public static Form BuildForm(Control content, BuildFormArg arg)
            {
                var form = BuildForm(content, arg.Title, true);
                form.AutoSize = arg.AutoSize;
                return form;
            }

            /// <summary>
            /// A dialog titled <paramref name="title"/> holding <paramref name="content"/>. With
            /// <paramref name="fitToContent"/> the dialog takes the content's size. The accept button
            /// closes the dialog with OK.
            /// </summary>
            public static Form BuildForm(Control content, string title, bool fitToContent, Button acceptButton = null, bool showInTaskbar = false)
            {
                var form = new ContentForm(content)
                {
                    Text = title,
                    ShowInTaskbar = showInTaskbar
                };
                if (fitToContent)
                {
                    form.ClientSize = new Size(content.Width + content.Margin.Horizontal, content.Height + content.Margin.Vertical);
                }

                if (acceptButton != null)
                {
                    acceptButton.DialogResult = DialogResult.OK;
                    form.AcceptButton = acceptButton;
                }

                return form;
            }
        }
    }
}
