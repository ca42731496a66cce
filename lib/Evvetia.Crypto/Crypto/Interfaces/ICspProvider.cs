namespace Evvetia.Crypto.Interfaces
{
	/// <summary>
	/// A key container of a crypto provider (token).
	/// </summary>
	public interface ICspProvider
	{
		/// <summary>
		/// Provider that holds the container.
		/// </summary>
		string Provider { get; }

		/// <summary>
		/// Container name.
		/// </summary>
		string Container { get; }
	}
}
