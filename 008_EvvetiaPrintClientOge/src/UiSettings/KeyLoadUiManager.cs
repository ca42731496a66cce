/*
 * Shows the key-by-password link and explains that the materials access key is loaded on exam day.
 */
using Evvetia.Print.Client.Core.Core.Common;

namespace Evvetia.Print.Client.Oge.UiSettings
{
    internal class KeyLoadUiManager : IKeyLoadUiManager
    {
        public bool ShowKeyByPwdLink => true;
        public string Description => "Действие выполняется в день экзамена. В систему необходимо загрузить ключ доступа к ЭМ, полученный для экзамена.";
    }
}
