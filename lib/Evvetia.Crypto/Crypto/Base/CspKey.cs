namespace Evvetia.Crypto.Base
{
	/// <summary>
	/// A key bound to the loaded token's certificate.
	/// </summary>
	public class CspKey
	{
		/// <summary>
		/// The session key encrypted for the token's RSA key; passed to <c>ICryptoService.Decrypt</c>.
		/// </summary>
		public byte[] SystemIdentity { get; set; }
	}
}
