using System;
using System.Windows.Forms;

namespace Evvetia.Crypto.UI
{
	/// <summary>
	/// A dialog that asks for the token's PIN.
	/// </summary>
	public interface ILogin : IDisposable
	{
		string Password { get; }

		DialogResult ShowDialog(IWin32Window owner);
	}
}
