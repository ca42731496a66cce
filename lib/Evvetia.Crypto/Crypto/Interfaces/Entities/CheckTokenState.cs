namespace Evvetia.Crypto.Interfaces.Entities
{
	/// <summary>
	/// Result of a token check.
	/// </summary>
	public enum CheckTokenState
	{
		Success,

		/// <summary>No token with a private key is loaded.</summary>
		TokenNotFound,

		/// <summary>The token's certificate is outside its validity period.</summary>
		Expired
	}
}
