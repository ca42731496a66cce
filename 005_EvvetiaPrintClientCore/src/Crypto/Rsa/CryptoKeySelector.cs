/*
 * Supplies key material for decrypting packages, chosen by the key-loading status in the
 * application config.
 */
using System.Linq;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Crypto.Interfaces;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Serializer.Serializer;

namespace Evvetia.Print.Client.Core.Crypto.Rsa
{
	public class CryptoKeySelector : ICryptoKeySelector
	{
		#region Fields

		private readonly IFullPackageManager _fullPackageManager;
		private readonly IBSerializer _serializer;

		public CryptoKeySelector(IFullPackageManager fullPackageManager, IBSerializer serializer)
		{
			_fullPackageManager = fullPackageManager;
			_serializer = serializer;
		}

		#endregion Fields

		#region Methods

		public KeyExchange[] GetAvalibleKeys()
		{
			return _fullPackageManager.GetKeys();
		}

		/// <summary>
		/// The package id, number and flag are not used; the result depends only on the config. An
		/// asymmetric status returns the serialized first key from the package manager, and a
		/// symmetric status returns the configured password key. Any other status returns null.
		/// </summary>
		public byte[] GetKey(System.Guid packageId, int packageNumber, bool isLisenning)
		{
			switch (AppConfigContainer.IsKeyToDecryptEvvetiaLoad())
			{
				case KeyLoadStatus.AssymetricKey:
					return _serializer.Serialize(_fullPackageManager.GetKeys().FirstOrDefault());

				case KeyLoadStatus.SymmetricKey:
					return AppConfigContainer.GetPasswordKey();

				default:
					return null;
			}
		}

		#endregion Methods
	}
}
