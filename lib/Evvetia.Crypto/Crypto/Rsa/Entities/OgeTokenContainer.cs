using System.ComponentModel.DataAnnotations.Schema;

namespace Evvetia.Crypto.Rsa.Entities
{
	/// <summary>
	/// An OGE token as the station stores it (mapped by EF as a part of <c>TokenOgeInfo</c>): the
	/// token's certificates with their RSA private keys as PKCS#12 without a password. It stands in
	/// for the hardware token: the keys come from the token file the station loaded.
	/// </summary>
	[ComplexType]
	public class OgeTokenContainer
	{
		/// <summary>
		/// Container name: the common name of the token's certificate.
		/// </summary>
		public string OgeToken { get; set; }

		/// <summary>
		/// PKCS#12 bytes of the token.
		/// </summary>
		public byte[] CapiceConstant { get; set; }
	}
}
