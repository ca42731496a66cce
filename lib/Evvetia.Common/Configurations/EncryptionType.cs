/*
 * Encryption choice kept in ConfigurationItem.EncryptionType; Rsa is the zero default.
 */
namespace Evvetia.Common.Configurations
{
	public enum EncryptionType
	{
		Rsa = 0,
		Oge = 1
	}
}
