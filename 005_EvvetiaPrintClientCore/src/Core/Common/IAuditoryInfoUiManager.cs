/*
 * Exposes the encryption type and whether the region code may be edited.
 */
using Evvetia.Common.Configurations;

namespace Evvetia.Print.Client.Core.Core.Common
{
	public interface IAuditoryInfoUiManager
    {
        EncryptionType EncryptionType { get; }

        bool RegionCodeCanByEditable { get; }
    }
}
