/*
 * Fixed caption and description for the additional print step: keep the station running, and
 * reactivate the materials access key with the token.
 */
using Evvetia.Print.Client.Core.Core.Common;

namespace Evvetia.Print.Client.Oge.UiSettings
{
    internal class AdditionalPrintUiManager : IAdditionalPrintUiManager
    {
        public string Caption => "Дополнительная печать ЭМ";

        public string Description => "Станция должна оставаться запущенной до конца экзамена. В случае необходимости дополнительной печати ЭМ в аудитории необходимо повторно активировать ключ доступа к ЭМ с помощью токена.";
    }
}
