/*
 * Turns a subject's key into the form the crypto service decrypts with, after checking that it was
 * issued for the loaded token's certificate.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using Evvetia.Crypto.Base;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Crypto.Interfaces.Segments.Decrypting;

namespace Evvetia.Crypto.Infrastructure.Extensions
{
	public static class KeyExchangeExtensions
	{
		/// <summary>
		/// Binds the key to the token's certificate; a key issued for another certificate is refused.
		/// </summary>
		public static CspKey ToCspKey(this KeyExchange key, X509Certificate2 certificate)
		{
			if (key == null)
			{
				throw new ArgumentNullException(nameof(key));
			}

			if (certificate == null)
			{
				throw new DecryptingException("Токен не загружен.");
			}

			// Thumbprints are hex text compared without case, so "ab12" and "AB12" match; a key
			// with a null thumbprint never matches a loaded certificate.
			if (!string.Equals(key.Thumbprint, certificate.Thumbprint, StringComparison.OrdinalIgnoreCase))
			{
				throw new DecryptingException("Ключ выдан для другого токена.");
			}

			return new CspKey { SystemIdentity = key.EncryptedKey };
		}
	}
}
