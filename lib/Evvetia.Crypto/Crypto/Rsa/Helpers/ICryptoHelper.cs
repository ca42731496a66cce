namespace Evvetia.Crypto.Rsa.Helpers
{
	public interface ICryptoHelper
	{
		/// <summary>
		/// Decrypts <paramref name="data"/> with a 256-bit session key and checks the result against
		/// <paramref name="hash"/>.
		/// </summary>
		byte[] Decrypt(byte[] data, byte[] key, byte[] hash);

		/// <summary>
		/// The session key that a password gives for <paramref name="data"/>.
		/// </summary>
		byte[] PasswordKey(string password, byte[] data);
	}
}
