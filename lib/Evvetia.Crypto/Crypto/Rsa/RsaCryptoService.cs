using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Evvetia.Crypto.Interfaces;
using Evvetia.Crypto.Interfaces.Segments.Decrypting;
using Evvetia.Crypto.Rsa.Entities;
using Evvetia.Crypto.Rsa.Evvetia;
using Evvetia.Crypto.Rsa.Helpers;

namespace Evvetia.Crypto.Rsa
{
	/// <summary>
	/// Decrypts with the OGE token's RSA key. The token (a hardware device in the field) is served
	/// from the PKCS#12 bytes of the stored <see cref="OgeTokenContainer"/>.
	/// </summary>
	public class RsaCryptoService : ICryptoService
	{
		private readonly ICryptoHelper _cryptoHelper;
		private X509Certificate2 _certificate;
		private ICspProvider _container;
		private string _password;

		public RsaCryptoService(ICryptoHelper cryptoHelper)
		{
			_cryptoHelper = cryptoHelper;
		}

		public ICspProvider GetContainer => _container;

		/// <summary>
		/// Loads the token's certificate with its private key. The certificate is chosen by its
		/// common name: <paramref name="containerName"/>, or the container's own name when null.
		/// Returns false, with nothing loaded, when the container holds no such key.
		/// </summary>
		public bool LoadContainer(OgeTokenContainer container, string containerName)
		{
			_certificate = null;
			_container = null;
			if (container?.CapiceConstant == null || container.CapiceConstant.Length == 0)
			{
				return false;
			}

			var name = containerName ?? container.OgeToken;
			var certificates = new X509Certificate2Collection();
			certificates.Import(container.CapiceConstant, null, X509KeyStorageFlags.Exportable);
			var certificate = certificates.Cast<X509Certificate2>().FirstOrDefault(c => c.HasPrivateKey
				&& (name == null || c.GetNameInfo(X509NameType.SimpleName, false) == name));
			if (certificate == null)
			{
				return false;
			}

			_certificate = certificate;
			_container = new OgeTokenCsp(certificate.GetNameInfo(X509NameType.SimpleName, false));
			return true;
		}

		public X509Certificate2 GetCertificate()
		{
			return _certificate;
		}

		public byte[] Decrypt(byte[] data, byte[] hash, byte[] identity)
		{
			if (_certificate == null)
			{
				throw new DecryptingException("Токен не загружен.");
			}

			byte[] key;
			try
			{
				key = _certificate.GetRSAPrivateKey().Decrypt(identity, RSAEncryptionPadding.OaepSHA1);
			}
			catch (CryptographicException)
			{
				throw new DecryptingException("Ключ не подходит к токену.");
			}

			return _cryptoHelper.Decrypt(data, key, hash);
		}

		public byte[] Decrypt(byte[] data, byte[] hash)
		{
			return _cryptoHelper.Decrypt(data, _cryptoHelper.PasswordKey(_password, data), hash);
		}

		public void SetPassword(string password)
		{
			_password = password;
		}
	}
}
