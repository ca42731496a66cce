namespace Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities
{
	/// <summary>
	/// A variant number opened by a <see cref="KeyExchange"/>.
	/// </summary>
	public class KeyPackageNumber
	{
		public string EvvetiaNumber { get; set; }
	}
}
