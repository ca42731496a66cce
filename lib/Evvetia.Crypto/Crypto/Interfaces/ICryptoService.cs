using System.Security.Cryptography.X509Certificates;

namespace Evvetia.Crypto.Interfaces
{
	/// <summary>
	/// Decrypts exam materials with the station's token: either with the token's RSA key (the
	/// session key comes wrapped for the token's certificate) or with a password set beforehand.
	/// </summary>
	public interface ICryptoService
	{
		/// <summary>
		/// Certificate of the loaded token; null when no token is loaded.
		/// </summary>
		X509Certificate2 GetCertificate();

		/// <summary>
		/// The loaded token container; null when no token is loaded.
		/// </summary>
		ICspProvider GetContainer { get; }

		/// <summary>
		/// Decrypts <paramref name="data"/> with the session key in <paramref name="identity"/>,
		/// which is wrapped for the token's RSA key, and checks the result against <paramref name="hash"/>.
		/// </summary>
		byte[] Decrypt(byte[] data, byte[] hash, byte[] identity);

		/// <summary>
		/// Decrypts <paramref name="data"/> with the password given to <see cref="SetPassword"/>.
		/// </summary>
		byte[] Decrypt(byte[] data, byte[] hash);

		void SetPassword(string password);
	}
}
