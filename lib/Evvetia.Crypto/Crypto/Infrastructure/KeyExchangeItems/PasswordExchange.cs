namespace Evvetia.Crypto.Infrastructure.KeyExchangeItems
{
	/// <summary>
	/// One password of a password key file (an array of these, written through IBSerializer).
	/// The text format of <see cref="PassWord"/> is read in
	/// <c>Evvetia.Crypto.Infrastructure.KeyPassword.SymmetricKeyContainerService</c>.
	/// </summary>
	public class PasswordExchange
	{
		public byte[] TokenPass { get; set; }

		/// <summary>
		/// The password without its first two characters, upper case, code page 1251.
		/// </summary>
		public byte[] PassWord { get; set; }
	}
}
