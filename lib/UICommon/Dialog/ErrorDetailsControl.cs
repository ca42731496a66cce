using System.Drawing;
using System.Windows.Forms;

namespace Evvetia.Common.Dialog
{
    /// <summary>
    /// Details of an error for a dialog: the red headline, the bold header and the instructions.
    /// </summary>
    public class ErrorDetailsControl : UserControl
    {
        public ErrorDetailsControl(string redText, string header, string text)
        {
            Size = new Size(640, 320);
            var details = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Text = text };
            var bold = new Label { Dock = DockStyle.Top, AutoSize = true, Font = new Font(Font, FontStyle.Bold), Text = header };
            var red = new Label { Dock = DockStyle.Top, AutoSize = true, ForeColor = Color.Red, Text = redText };
            var ok = new Button { Dock = DockStyle.Bottom, Text = "OK", DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { details, bold, red, ok });
        }
    }
}
