/*
 * Texts for confirming with the token a move to audio playback without printing materials. Both
 * messages name the ValidateBtnText caption of CheckTokenUiManager, so they must match it.
 */
using Evvetia.Print.Client.Core.Core.Common;

namespace Evvetia.Print.Client.Oge.UiSettings
{
    internal class ListeningForceRequestUiManager : IListeningForceRequestUiManager
    {
        public string Message => "Для перехода к воспроизведению аудиоматериалов без печати ЭМ необходимо подтверждение операции токеном.\nНажмите кнопку \"Обновить информацию о токене\"";

        public string TokenDefaultMessage => "Нажмите кнопку \"Обновить информацию о токене\" для подтверждения перехода к воспроизведению аудиоматериалов без печати ЭМ.";

        public string CommitBtnText => "Перейти к воспроизведению";
    }
}
