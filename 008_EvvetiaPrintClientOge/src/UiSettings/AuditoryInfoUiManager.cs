/*
 * Decides from the configured encryption type whether the region code may be edited.
 */
using Evvetia.Common.Configurations;
using Evvetia.Print.Client.Core.Core.Common;

namespace Evvetia.Print.Client.Oge.UiSettings
{
    internal class AuditoryInfoUiManager : IAuditoryInfoUiManager
    {
        public EncryptionType EncryptionType => ConfigurationService.ConfigurationItem.EncryptionType;
        /// <summary>
        /// False under Rsa, which is the type Program configures.
        /// </summary>
        public bool RegionCodeCanByEditable => EncryptionType != EncryptionType.Rsa;
    }
}
