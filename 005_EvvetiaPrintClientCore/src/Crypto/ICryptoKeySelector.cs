/*
 * Lists the available exchange keys and returns key bytes for a package given by id and number,
 * with the isLisenning flag.
 */
using System;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Crypto.Interfaces;
using Evvetia.Crypto.PasswordKeyServices;

namespace Evvetia.Print.Client.Core.Crypto
{
	public interface ICryptoKeySelector
	{
		/// <summary>
		/// Получить доступные ключи
		/// </summary>
		KeyExchange[] GetAvalibleKeys();

		Byte[] GetKey(Guid packageId, int packageNumber, bool isLisenning);
	}
}
