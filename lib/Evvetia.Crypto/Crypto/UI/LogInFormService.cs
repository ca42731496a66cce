using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Evvetia.Crypto.Rsa.Entities;
using Evvetia.Crypto.WinForm.UI.MessageWinForms;

namespace Evvetia.Crypto.UI
{
	/// <summary>
	/// Reads an OGE token file (PKCS#12, with or without a PIN) into the container the station stores.
	/// </summary>
	public class LogInFormService
	{
		private readonly ILogInFormCsp _login;
		private readonly ICspMessage _message;

		public LogInFormService(ILogInFormCsp login, ICspMessage message)
		{
			_login = login;
			_message = message;
		}

		/// <summary>
		/// Asks for the PIN when the file needs one. Returns null when the user cancels, the PIN is
		/// wrong or the file holds no private key.
		/// </summary>
		public OgeTokenContainer ReadToken(string fileName, IWin32Window owner)
		{
			var data = File.ReadAllBytes(fileName);
			var certificates = new X509Certificate2Collection();
			string pin = null;
			try
			{
				certificates.Import(data, null, X509KeyStorageFlags.Exportable);
			}
			catch (CryptographicException)
			{
				pin = _login.AskPassword(owner);
				if (pin == null)
				{
					return null;
				}

				try
				{
					certificates.Import(data, pin, X509KeyStorageFlags.Exportable);
				}
				catch (CryptographicException)
				{
					_message.ShowError("Неверный PIN-код токена.");
					return null;
				}
			}

			var certificate = certificates.Cast<X509Certificate2>().FirstOrDefault(c => c.HasPrivateKey);
			if (certificate == null)
			{
				_message.ShowError("В файле нет закрытого ключа токена.");
				return null;
			}

			return new OgeTokenContainer
			{
				OgeToken = certificate.GetNameInfo(X509NameType.SimpleName, false),
				// The station keeps the token without its PIN.
				CapiceConstant = pin == null ? data : certificates.Export(X509ContentType.Pkcs12, string.Empty)
			};
		}
	}
}
