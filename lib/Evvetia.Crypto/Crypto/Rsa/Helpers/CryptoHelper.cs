using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Evvetia.Crypto.Interfaces.Segments.Decrypting;

namespace Evvetia.Crypto.Rsa.Helpers
{
	/// <summary>
	/// The one place that knows the format of encrypted materials:
	/// <list type="bullet">
	/// <item>data = IV (16 bytes) followed by the AES-256-CBC (PKCS7 padding) ciphertext;</item>
	/// <item>hash = MD5 of the plain data;</item>
	/// <item>key mode: the 32-byte session key is RSA-OAEP (SHA-1) encrypted for the token's
	/// certificate (<c>KeyExchange.EncryptedKey</c>);</item>
	/// <item>password mode: the session key is PBKDF2 (HMAC-SHA1, 1000 rounds) of the password's
	/// UTF-8 bytes with the IV as salt.</item>
	/// </list>
	/// </summary>
	public class CryptoHelper : ICryptoHelper
	{
		private const int IvLength = 16;
		private const int PasswordRounds = 1000;

		public byte[] Decrypt(byte[] data, byte[] key, byte[] hash)
		{
			if (data == null || data.Length <= IvLength)
			{
				throw new DecryptingException("Нет зашифрованных данных.");
			}

			byte[] plain;
			try
			{
				using (var aes = Aes.Create())
				{
					aes.Mode = CipherMode.CBC;
					aes.Padding = PaddingMode.PKCS7;
					aes.Key = key;
					aes.IV = data.Take(IvLength).ToArray();
					using (var decryptor = aes.CreateDecryptor())
					{
						plain = decryptor.TransformFinalBlock(data, IvLength, data.Length - IvLength);
					}
				}
			}
			catch (CryptographicException)
			{
				// A wrong key mostly shows up as bad padding.
				throw new DecryptingException("Неверный ключ расшифровки.");
			}

			using (var md5 = MD5.Create())
			{
				if (hash == null || !md5.ComputeHash(plain).SequenceEqual(hash))
				{
					throw new DecryptingException("Неверный ключ расшифровки.");
				}
			}

			return plain;
		}

		public byte[] PasswordKey(string password, byte[] data)
		{
			if (string.IsNullOrEmpty(password))
			{
				throw new DecryptingException("Пароль не задан.");
			}

			if (data == null || data.Length <= IvLength)
			{
				throw new DecryptingException("Нет зашифрованных данных.");
			}

			using (var kdf = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(password), data.Take(IvLength).ToArray(), PasswordRounds))
			{
				return kdf.GetBytes(32);
			}
		}
	}
}
