/*
 * Texts for the token check step, plus the configured encryption type, which is read from
 * ConfigurationService on each access.
 */
using Evvetia.Common.Configurations;
using Evvetia.Print.Client.Core.Core.Common;

namespace Evvetia.Print.Client.Oge.UiSettings
{
    internal class CheckTokenUiManager : ICheckTokenUiManager
    {
        public EncryptionType EncryptionType => ConfigurationService.ConfigurationItem.EncryptionType;
        public string TokenDriverNotFound => "Не найден драйвер токена ОГЭ.";
        public string DefaultMessage => "Подключите токен и нажмите кнопку \"Обновить информацию о токене\".";
        public string AwaitMessage => "  Чтение токена ... ";
        public string ErrorMessage => "Токен не найден. Ошибка чтения токена";
        public string TokenDamageMessage => "Токен поврежден, либо не является токеном ОГЭ. Загрузите другой токен";
        /// <summary>
        /// Messages in other managers quote this button caption word for word, so any change here
        /// must be repeated in their texts.
        /// </summary>
        public string ValidateBtnText => "Обновить информацию о токене";
    }
}
