using Evvetia.Crypto.Interfaces.Entities;

namespace Evvetia.Crypto.Interfaces
{
	public interface ICheckTokenService
	{
		/// <summary>
		/// Checks that a token with a private key is loaded and its certificate is valid today.
		/// </summary>
		CheckTokenState Check();
	}
}
