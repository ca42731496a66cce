/*
 * Checks the technical specialist password for the settings area: a non-empty password whose
 * trimmed text equals a fixed string passes and is journaled as a settings action; anything else
 * shows an error box owned by the given window and journals the failure.
 */
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Print.Datasource.Loggers;
using Evvetia.Print.Datasource.Repository;
using System.Windows.Forms;

namespace Evvetia.Print.Client.Core.Wizard.Dialogs.MVP
{
    public class TechLoginController
    {
        private readonly IWin32Window _owner;

        public TechLoginController(IWin32Window owner)
        {
            _owner = owner;
        }

        public bool TryToLogin(string password)
        {
            // Null or empty input fails before Trim runs, and surrounding spaces are ignored, so a
            // padded entry of the right text is accepted.
            if (!string.IsNullOrEmpty(password) && password.Trim() == "<TECH_PASSWORD>")
            {
                AutofacBuilder.Get<LoggerLournalRepository>().Add(LoggerLournal.Set(ActionEnum.WorkOnSettings, "Указан верный пароль технического специалиста"));
                return true;
            }
            else
            {
                LogonFailed("Пароль технического специалиста указан неверно");
                return false;
            }
        }

        /// <summary>
        /// The same message text is both shown to the user and written to the journal under
        /// WorkOnSettings.
        /// </summary>
        public void LogonFailed(string message)
        {
            MessageBox.Show(_owner, message, "Неверный пароль", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            AutofacBuilder.Get<LoggerLournalRepository>().Add(LoggerLournal.Set(ActionEnum.WorkOnSettings, message));
        }
    }
}
