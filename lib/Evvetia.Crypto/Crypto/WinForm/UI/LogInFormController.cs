/*
 * Builds a new login dialog from the factory for each request, shows it modally over owner and
 * returns the PIN only when the dialog closes with OK, otherwise null; the dialog is disposed in
 * every case.
 */
using System;
using System.Windows.Forms;
using Evvetia.Crypto.UI;

namespace Evvetia.Crypto.WinForm.UI
{
	public class LogInFormController : ILogInFormCsp
	{
		private readonly Func<ILogin> _loginFactory;

		public LogInFormController(Func<ILogin> loginFactory)
		{
			_loginFactory = loginFactory;
		}

		public string AskPassword(IWin32Window owner)
		{
			using (var login = _loginFactory())
			{
				return login.ShowDialog(owner) == DialogResult.OK ? login.Password : null;
			}
		}
	}
}
