/*
 * Texts and flags for the station info step; the attention notice is hidden.
 */
using Evvetia.Common.Configurations;
using Evvetia.Print.Client.Core.Core.Common;

namespace Evvetia.Print.Client.Oge.UiSettings
{
    internal class StationInfoUiManager : IStationInfoUiManager
    {
        public string Message => "В случае изменения кода МСУ и № компьютера новые значения будут применены при создании новых экзаменов. Для корректировки значений в ранее созданных экзаменах выберите соответствующий экзамен и перейдите на страницу с информацией об аудитории.";
        public bool ShowAttention => false;
        public string AuditriumCaptionErrorMessage => "Не все действия на форме были выполнены корректно:\n";
        /// <summary>
        /// Always Rsa, whatever ConfigurationService holds. This differs from AuditoryInfoUiManager
        /// and CheckTokenUiManager, which follow the configured type.
        /// </summary>
        public EncryptionType EncryptionType => EncryptionType.Rsa;
    }
}
