/*
 * Fixed texts for the requirements check step: the test page print, the token check, the saved
 * readiness act and the internet package. Only ExamType is read from ConfigurationService, on each
 * access.
 */
using Evvetia.Common.Configurations;
using Evvetia.Print.Client.Core.Core.Common;

namespace Evvetia.Print.Client.Oge.UiSettings
{
    internal class CheckRequirementsUiManager : ICheckRequirementsUiManager
    {
        public Scheduler.Core.Enums.ExamType ExamType => ConfigurationService.ConfigurationItem.ExamType;
        public string TestRangeInfoText => "Тестовая страница";
        public string TestRangeText => "Напечатать";
        public string CryptoInfoText => "Токен";
        /// <summary>
        /// Warns the user that checking the token will ask for a password.
        /// </summary>
        public string CheckTokenNeededText => "Выполните проверку токена (потребуется ввод пароля)";
        public string TestRangeNotDoneText => "Не подтверждена корректность проверки печати тестовой страницы ";
        public string SaveActText => "Электронный акт технической готовности станции успешно сохранен.";
        public string TestTokenSuccessText => "Токен успешно проверен";
        public string TestRangeNeededText => "Необходимо выполнить печать тестовой страницы";
        /// <summary>
        /// The embedded newlines and leading spaces lay out the three checks on the registration
        /// and answer forms as separate indented lines.
        /// </summary>
        public string TestPrintQuestion => "- на бланке регистрации должен быть указан верный код региона и код ППЭ;\n    - на бланке ответов №1 должен быть указан верный код региона и код ППЭ;\n    - на бланках ответов №2 (лист 1 и лист 2) должен быть указан верный код региона";
        public string TestRangeSuccessText => "Проверка печати тестовой страницы выполнена успешно ";
        public string NeedToLoadInternetPackageMessage => "Необходимо загрузить интернет-пакет, полученный для экзамена";
    }
}
