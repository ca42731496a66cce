/*
 * Reports whether the crypto service holds a token certificate with a private key, and whether the
 * local clock falls within that certificate's validity dates.
 */
using System;
using Evvetia.Crypto.Interfaces;
using Evvetia.Crypto.Interfaces.Entities;

namespace Evvetia.Crypto.Rsa
{
	public class RsaCheckTokenService : ICheckTokenService
	{
		private readonly ICryptoService _cryptoService;

		public RsaCheckTokenService(ICryptoService cryptoService)
		{
			_cryptoService = cryptoService;
		}

		public CheckTokenState Check()
		{
			var certificate = _cryptoService.GetCertificate();
			if (certificate == null || !certificate.HasPrivateKey)
			{
				return CheckTokenState.TokenNotFound;
			}

			var now = DateTime.Now;
			// Both bounds still count as valid.
			return now < certificate.NotBefore || now > certificate.NotAfter ? CheckTokenState.Expired : CheckTokenState.Success;
		}
	}
}
