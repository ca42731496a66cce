using System;
using System.Management;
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
    using System.Management;
    using Evvetia.Common.WMI.Algorithm;

    public class EnvironmentService : IEnvironmentService {

        private readonly ILogger _logger;

        public EnvironmentService() {
            _logger = AutofacBuilder.Get<ILogger>();
            // Registers AppExit on the app's exit event, so each new instance adds another
            // handler.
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
        /// QuickTask uses the thread pool. LongTask gets its own thread. Critical gets a foreground
        /// thread, so the process waits for it before exiting. Unknown types are dropped silently.
        /// </summary>
        private static void AsyncCompute(Action action, TypeTask type) {
            switch (type) {
                case TypeTask.QuickTask: {
                        // An exception thrown by the action is not caught here and ends the
                        // process.
                        ThreadPool.QueueUserWorkItem(state => {
                            action();
                        });
                        break;
                    }
                case TypeTask.LongTask: {
                        // A new Thread is foreground by default, so LongTask also keeps the
                        // process alive.
                        var workerThread = new Thread(() => {
                            action();
                        });
                        workerThread.Start();
                        break;
                    }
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
            // Clears the cached paper reader when the app exits.
            AutofacBuilder.Get<IReactiveReadService<DataEvvetia>>().Clear();
        }

        /// <summary>
        /// Watches for changes to optical drives (DriveType 5), polled every second. It reports
        /// true when the changed volume has a label, that is, when a disc is present.
        /// </summary>
        public void ModificationCdRom(Action<bool> action) {
            ManagementEventWatcher eventWatcherw = null;
            WqlEventQuery query = null;
            try {
                var options = new ConnectionOptions {
                    EnablePrivileges = true
                };
                var scope = new ManagementScope(@"root\CIMV2", options);
                // The catch below only sees errors thrown while the scope is made and the task is
                // scheduled. Errors inside the task body do not reach it.
                Evvetia.Common.Services.TaskPool.RunTask(() => {
                    var eventType = "__InstanceModificationEvent";
                    query = new WqlEventQuery {
                        EventClassName = eventType,
                        WithinInterval = new TimeSpan(0, 0, 1),
                        Condition =
                                         "TargetInstance ISA 'Win32_LogicalDisk' and TargetInstance.DriveType = 5"
                    };
                    eventWatcherw = new ManagementEventWatcher(scope, query);
                    eventWatcherw.EventArrived += (sender, e) => {
                        var instance = e.NewEvent.Properties["TargetInstance"].Value as ManagementBaseObject;
                        action(instance.Properties["VolumeName"].Value != null);
                    };
                    eventWatcherw.Start();
                    // STOP eventwatcher right before app exit
                    Application.ApplicationExit += (o, eventArgs) => {
                        eventWatcherw.Stop();
                    };
                });
            } catch (Exception e) {
                _logger.Error(e.Message, true);
                if (eventWatcherw != null)
                    eventWatcherw.Stop();
            }
        }

        public void VolumeChange(Action<string, bool> action) {
            AutofacBuilder.Get<IWMIEvents>().OnVolumeChange += action;
        }

        #endregion

        #region [Helpers]

        public static bool MinMemoryForRunApplication()
        {
            try
            {
                // Returns true only when physical memory is over 512 in the units the WMI service
                // reports. A query failure counts as too little memory.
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
            // A second copy of the app exits so that only one instance runs.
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
