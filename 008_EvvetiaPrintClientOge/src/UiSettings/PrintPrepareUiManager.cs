/*
 * Texts and settings for the print preparation step: activating the key with the token, entering
 * the participant count and the fallback link to audio playback. It also sets the options for
 * saving OGG audio.
 */
using Evvetia.Print.Client.Core.Core.Common;

namespace Evvetia.Print.Client.Oge.UiSettings
{
    internal class PrintPrepareUiManager : IPrintPrepareUiManager
    {
        public string Description => "Активируйте ключ доступа к ЭМ с помощью токена. Введите фактическое количество участников экзамена в аудитории, для которых необходимо напечатать ЭМ.";
        public string TokenDefaultMsg => "Нажмите кнопку \"Обновить информацию о токене\" для активации ключа доступа к ЭМ.";
        public string ParticipantCountOnSubject => "Введите фактическое количество участников экзамена,\r\nвключая удаленных и не закончивших экзамен по уважительной причине, и нажмите кнопку \"Печать ЭМ\".";
        public string ActivateKeyByToken => "Необходимо активировать ключ доступа к ЭМ\nс помощью токена.";
        public string CantPrintText => "Для выполнения печати на данной станции необходимо получить резервный ключ.\nЕсли печать ЭМ не требуется, перейдите к воспроизведению аудиоматериалов по ссылке \"Перейти к воспроизведению аудио без печати\".";
        /// <summary>
        /// Saving OGG audio is on. SaveOggPath is a relative folder with a backslash separator, and
        /// SaveOggPathPrefix only starts the file name; how the two are joined is left to the
        /// caller.
        /// </summary>
        public bool CanSaveOgg => true;
        public string SaveOggPath => @"PPE_Export_OGE\Audio";
        public string SaveOggPathPrefix => "Audio_EM_OGE_";
    }
}
