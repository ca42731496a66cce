/*
 * Shows a token error in a modal message box with one OK button and the error icon.
 */
using System.Windows.Forms;

namespace Evvetia.Crypto.WinForm.UI.MessageWinForms
{
	public class CspMessageWinForms : ICspMessage
	{
		public void ShowError(string message)
		{
			MessageBox.Show(message, "Токен", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
