using System.Collections.Generic;
using Evvetia.Crypto.Infrastructure.KeyPassword.Entities;

namespace Evvetia.Crypto.Infrastructure.KeyPassword
{
	/// <summary>
	/// Reads the passwords of a password key (a serialized PasswordExchange array).
	/// </summary>
	public interface ISymmetricKeyContainerService
	{
		/// <summary>
		/// The subject's password; null when the key has none for the argument.
		/// </summary>
		DecodedPasswordPassword GetPasswordItem(byte[] keyPassword, DecodedPasswordArgument arg);

		IEnumerable<DecodedPasswordDistribution> GetDistributionItem(byte[] keyPassword, DecodedPasswordArgument arg);

		IEnumerable<DecodedPasswordReserve> GetReserveItem(byte[] keyPassword, DecodedPasswordArgument arg);
	}
}
