using System;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using Autofac;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Entitis;
using Evvetia.Common.Exceptions;
using Evvetia.Common.Helper;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Services;
using Evvetia.Common.WMI;
using Evvetia.Print.Datasource.Repository;

namespace Evvetia.Print.Client.Core.Services {
    using System;

    using Evvetia.Common.AutofacImpl;
    using Evvetia.Common.Entitis;
    using Evvetia.Common.Exceptions;
    using Evvetia.Common.Helper;
    using Evvetia.Common.Infrastructure;
    using Evvetia.Common.Services;
    using Evvetia.Common.WMI;
    using Evvetia.Common.WMI.Entities;
    using Evvetia.Common.WMI.Algorithm;

    /// <summary>
    /// Supports the running application: it starts actions off the calling thread, hooks drive and
    /// volume change events, and handles the memory check, culture, single-instance start and build
    /// logging. AsyncSave and AsyncRun behave the same: each rejects a null action and hands it to
    /// AsyncCompute, which picks the thread pool, a background thread or a foreground thread by
    /// task type. The constructor subscribes AppExit to the application's exit event, so the
    /// reactive read service for materials is cleared on exit.
    /// </summary>
    public class EnvironmentService : IEnvironmentService {

        private readonly ILogger _logger;

        public EnvironmentService() {
            _logger = AutofacBuilder.Get<ILogger>();
            AutofacBuilder.Get<IApp>().OnExit += AppExit;
        }

        #region [ IEnvironmentService ]

        public void AsyncSave(Action action) {
            if (action == null) ExceptionHandler.ThrowArgumentNullException("action");
            AsyncCompute(action, TypeTask.QuickTask);
        }

        public void AsyncSave(Action action, TypeTask type) {
            if (action == null) ExceptionHandler.ThrowArgumentNullException("action");
            AsyncCompute(action, type);
        }

        /// <summary>
        /// QuickTask uses the thread pool. A type not listed returns without running the action,
        /// and an exception thrown by the action is not caught here.
        /// </summary>
        private static void AsyncCompute(Action action, TypeTask type) {
            switch (type) {
                case TypeTask.QuickTask: {
                        ThreadPool.QueueUserWorkItem(state => {
                            action();
                        });
                        break;
                    }
                case TypeTask.LongTask: {
                        // A new Thread is foreground by default, so LongTask marks it as
                        // background to let the process exit.
                        var workerThread = new Thread(() => {
                            action();
                        }) { IsBackground = true };
                        workerThread.Start();
                        break;
                    }
                // A foreground thread keeps the process alive until the action finishes, which
                // separates Critical from LongTask.
                case TypeTask.Critical: {
                        var workerThread = new Thread(() => {
                            action();
                        }) { IsBackground = false };
                        workerThread.Start();
                        break;
                    }
                default: {
                        return;
                    }
            }
        }

        public void AsyncRun(Action action) {
            if (action == null) ExceptionHandler.ThrowArgumentNullException("action");
            AsyncCompute(action, TypeTask.QuickTask);
        }

        public void AsyncRun(Action action, TypeTask type) {
            if (action == null) ExceptionHandler.ThrowArgumentNullException("action");
            AsyncCompute(action, type);
        }

        public static void AppExit() {
            AutofacBuilder.Get<IReactiveReadService<DataEvvetia>>().Clear();
        }

        /// <summary>
        /// Watches for changes to optical drives (DriveType 5) through the WMI events, polled every
        /// second. It reports true when a disc has come into a drive and false when one has left.
        /// </summary>
        public void ModificationCdRom(Action<bool> action) {
            // Each call adds another handler, and nothing here removes it.
            AutofacBuilder.Get<IWMIEvents>().OnCdRomChange += action;
        }

        public void VolumeChange(Action<string, bool> action) {
            AutofacBuilder.Get<IWMIEvents>().OnVolumeChange += action;
        }

        #endregion

        #region [Helpers]

        /// <summary>
        /// True only when PhysicalMemory reports more than 512. Exactly 512, or any error while
        /// asking, gives false.
        /// </summary>
        public static bool MinMemoryForRunApplication()
        {
            try
            {
                return AutofacBuilder.Get<IWmiService>().PhysicalMemory() > 512;
            } catch (Exception)
            {
                return false;
            }
        }

        public void SetCulture() {
            CultureApp.SetCulture();
        }

        public void SingleRun() {
            // Exits when SingleInstance.Run reports that another instance holds the single-run
            // slot.
            if (!SingleInstance.Run())
                Application.Exit();
        }

        public void Build() {
            var assembly = Assembly.GetEntryAssembly();
            // Logs the version as Major.Minor.Build, for example 1.2 with build 5 gives "1.2.5".
            AutofacBuilder.Get<ILogger>().Info(string.Format("{0} - {1}.{2}.{3}", "Last Build", assembly.GetName().Version.Major, assembly.GetName().Version.Minor, assembly.GetName().Version.Build));
        }

        public bool Cancel { get; set; }
        #endregion
    }
}
