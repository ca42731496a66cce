using System.Windows.Forms;

namespace Evvetia.Crypto.UI
{
	public interface ILogInFormCsp
	{
		/// <summary>
		/// Asks for the token's PIN; null when the user cancels.
		/// </summary>
		string AskPassword(IWin32Window owner);
	}
}
