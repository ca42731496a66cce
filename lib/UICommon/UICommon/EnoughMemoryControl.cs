using System.Drawing;
using System.Windows.Forms;

namespace UICommon
{
    /// <summary>
    /// Message shown when the disk has too little free space to copy the exam materials.
    /// </summary>
    public class EnoughMemoryControl : UserControl
    {
        public EnoughMemoryControl()
        {
            Size = new Size(480, 140);
            Padding = new Padding(12);
            var ok = new Button { Dock = DockStyle.Bottom, Text = "OK", DialogResult = DialogResult.OK };
            var message = new Label
            {
                Dock = DockStyle.Fill,
                ForeColor = Color.Red,
                Text = "Недостаточно свободного места на диске для копирования экзаменационных материалов.\r\n" +
                       "Освободите место на системном диске и повторите попытку."
            };
            Controls.AddRange(new Control[] { message, ok });
        }
    }
}
