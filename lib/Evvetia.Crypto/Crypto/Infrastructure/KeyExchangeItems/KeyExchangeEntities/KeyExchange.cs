namespace Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities
{
	/// <summary>
	/// A subject's key for one token: the session key of the subject's materials, RSA-encrypted
	/// for the token's certificate (format in <c>Evvetia.Crypto.Rsa.Helpers.CryptoHelper</c>), and the
	/// variant numbers it opens.
	/// </summary>
	public class KeyExchange
	{
		public int SubjectCode { get; set; }

		/// <summary>
		/// Variant numbers the key opens; may be null.
		/// </summary>
		public KeyPackageNumber[] PackageNumbers { get; set; }

		/// <summary>
		/// Thumbprint of the certificate the session key is encrypted for.
		/// </summary>
		public string Thumbprint { get; set; }

		/// <summary>
		/// The session key, RSA-OAEP encrypted for the certificate.
		/// </summary>
		public byte[] EncryptedKey { get; set; }
	}
}
