/*
 * A fixed-size modal dialog that asks for the token PIN in a masked text box and hands the typed
 * text out through Password after the dialog closes.
 */
using System.Drawing;
using System.Windows.Forms;
using Evvetia.Crypto.UI;

namespace Evvetia.Crypto.WinForm.UI
{
	/// <summary>
	/// Asks for the token's PIN.
	/// </summary>
	public class LogInForm : Form, ILogin
	{
		private readonly TextBox _password;

		public LogInForm()
		{
			Text = "Вход в токен";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(300, 100);

			var label = new Label { Text = "PIN-код:", Location = new Point(12, 15), AutoSize = true };
			_password = new TextBox { Location = new Point(80, 12), Width = 205, UseSystemPasswordChar = true };
			var ok = new Button { Text = "ОК", DialogResult = DialogResult.OK, Location = new Point(129, 60) };
			var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(210, 60) };
			Controls.AddRange(new Control[] { label, _password, ok, cancel });
			// Enter presses OK and Escape presses Cancel; each button's DialogResult closes the
			// dialog and becomes the value ShowDialog returns.
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>
		/// Reads the text box directly, so it returns whatever was typed even after Cancel; callers
		/// check the dialog result first.
		/// </summary>
		public string Password => _password.Text;
	}
}
