/*
 * Texts asking the operator to confirm with the token that printing is complete. Both quote the
 * ValidateBtnText caption of CheckTokenUiManager and must stay in step with it.
 */
using Evvetia.Print.Client.Core.Core.Common;

namespace Evvetia.Print.Client.Oge.UiSettings
{
    internal class PrintCompleteUiManager : IPrintCompleteUiManager
    {
        public string Description => "Для завершения процедуры печати ЭМ необходимо подтверждение операции токеном.\nНажмите кнопку \"Обновить информацию о токене\".";

        public string TokenDefaultMsg => "Нажмите кнопку \"Обновить информацию о токене\" для подтверждения завершения процедуры печати ЭМ.";
    }
}
