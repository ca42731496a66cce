using System.Security.Cryptography;

namespace Evvetia.Crypto.Interfaces.Segments.Decrypting
{
	/// <summary>
	/// Thrown when decrypted data does not match its original hash: the key or password is wrong.
	/// </summary>
	public class DecryptingException : CryptographicException
	{
		public DecryptingException(string message) : base(message)
		{
		}
	}
}
