using Evvetia.Crypto.Interfaces;

namespace Evvetia.Crypto.Rsa.Evvetia
{
	/// <summary>
	/// The container of a loaded OGE token.
	/// </summary>
	public class OgeTokenCsp : ICspProvider
	{
		/// <summary>
		/// The token is read from its PKCS#12 file, not from a hardware provider.
		/// </summary>
		public const string FileProvider = "OGE token file (PKCS#12)";

		public OgeTokenCsp(string container)
		{
			Container = container;
		}

		public string Provider => FileProvider;

		public string Container { get; }
	}
}
