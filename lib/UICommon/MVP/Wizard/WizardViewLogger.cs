using System;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure;

namespace Evvetia.Common.MVP.Wizard
{
    /// <summary>
    /// The application log as the wizard views write to it.
    /// </summary>
    public class WizardViewLogger
    {
        private static ILogger Log => AutofacBuilder.Get<ILogger>();

        public void Info(string message) => Log.Info(message);

        public void Error(Exception ex) => Log.Error(ex);

        /// <summary>With isFileLogging the error goes to the log in full; otherwise it is an expected one.</summary>
        public void Error(Exception ex, bool isFileLogging) => Log.Error(ex, !isFileLogging);

        public void Error(string message, bool isFileLogging) => Log.Error(message, !isFileLogging);

        public void LoggerState<T>(object sender, string name, bool state, T value) => Log.LoggerState(sender, name, state, value?.ToString());
    }
}
