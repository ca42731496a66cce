using System.Drawing;
using System.Windows.Forms;
using Evvetia.Print.Client.Core.Wizard.Controls;

namespace Evvetia.Print.Client.Core.Wizard.Dialogs
{
	/// <summary>
	/// Asks for the GEK member's token.
	/// </summary>
	public interface ITokenValidation
	{
		/// <summary>OK once the token is found; Cancel when the user gives up.</summary>
		DialogResult ShowDialog(IWin32Window owner);
	}

	/// <summary>
	/// The token request: OK becomes available when the token is connected.
	/// </summary>
	public class TokenRequestForm : Form, ITokenValidation
	{
		public TokenRequestForm(bool withoutKey)
		{
			var token = new TokenValidationControl { Dock = DockStyle.Top, WithoutKey = withoutKey };
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
			var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = false, AutoSize = true };
			var btnCancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, AutoSize = true };
			buttons.Controls.AddRange(new Control[] { btnCancel, btnOk });
			token.TokenValidated += () => btnOk.Enabled = true;
			token.TokenError += () => btnOk.Enabled = false;
			token.Setup(TokenErrorType.TokenNotCheck);
			Controls.Add(token);
			Controls.Add(buttons);
			Text = "Токен члена ГЭК";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(500, 140);
			AcceptButton = btnOk;
			CancelButton = btnCancel;
		}
	}
}
