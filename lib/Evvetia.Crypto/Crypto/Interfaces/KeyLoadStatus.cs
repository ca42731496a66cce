namespace Evvetia.Crypto.Interfaces
{
	/// <summary>
	/// What the station has loaded to decrypt materials with. The callers name the same three
	/// states in several ways, so the names of one state share one value.
	/// </summary>
	public enum KeyLoadStatus
	{
		/// <summary>Nothing loaded.</summary>
		NotLoad = 0,
		None = NotLoad,

		/// <summary>A key (a serialized <c>KeyExchange</c>) is loaded.</summary>
		Sucess = 1,
		AssymetricKey = Sucess,
		CspKeyFounded = Sucess,
		Status1 = Sucess,
		SecretKeyFound = Sucess,
		Result = Sucess,
		Normal = Sucess,

		/// <summary>A password key is loaded.</summary>
		SymmetricKey = 2,
		Status2 = SymmetricKey,
		PasswordFound = SymmetricKey,
		ResultPassword = SymmetricKey,
	}
}
