/*
 * Reports a token error to the user; the WinForms implementation uses a message box.
 */
namespace Evvetia.Crypto.WinForm.UI.MessageWinForms
{
	public interface ICspMessage
	{
		void ShowError(string message);
	}
}
