/*
 * Static startup routines for a WinForms printing station: they apply visual styles, decide
 * whether startup may continue, hook global exception and device-event handlers, start the
 * container, initialize databases, clean printed packages and log the start. Configure refuses to
 * start in three cases: another instance is running, network connections are detected, or memory
 * is short and the user cancels. Its checks resolve services through AutofacBuilder, so
 * registrations must already be in place. Both database paths try once, then stop and delete the
 * MSSQLLocalDB instance and try again, and throw an instruction message only after two failures.
 * InitializeDatabase runs this on a background task behind a waiting form and turns failure into a
 * message box and Application.Exit.
 */
using System;
using System.Configuration;
using System.Data.Entity;
using System.Data.SqlLocalDb;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Dialog;
using Evvetia.Common.Entitis;
using Evvetia.Common.Extensions;
using Evvetia.Common.Helper;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Datasource.Loggers;
using Evvetia.Print.Datasource.Repository;
using Scanner.Core.DbModel;
using Scanner.Engine.DbInitializer;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Datasource;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Migrations;
using System.Data.Entity.SqlServer;
using Configuration = Evvetia.Print.Datasource.Migrations.Configuration;
using Evvetia.Common.WMI;
using Evvetia.Common.Infrastructure.Entities;
using Scanner.Engine;
using CommonServiceLocator;
using Evvetia.Extension;
using Scanner.Engine.Interfaces;
using System.Threading;
using Evvetia.Print.Client.Core.Services.MessageConstructor;
using ILogger = Evvetia.Common.Infrastructure.ILogger;

namespace Evvetia.Print.Infrastucture
{
    /// <summary>
    /// Has only static members and no fields, so every call resolves the services it needs at that
    /// moment.
    /// </summary>
    public class Configurator
    {
        /// <summary>
        /// Установить стили приложения
        /// </summary>
        public static void SetVisualStyles()
        {
            Application.EnableVisualStyles();
            // WinForms throws InvalidOperationException if this runs after the first window has
            // been created, so SetVisualStyles has to run before any form is shown.
            Application.SetCompatibleTextRenderingDefault(false);
        }

        /// <summary>
        /// Первичная конфигурация
        /// </summary>
        public static bool Configure()
        {
            // Cleared before any check so that code consulting DesignTimeHelper treats this run as
            // the real application.
            DesignTimeHelper.IsInDesignMode = false;

            // A second copy shows an information box and returns false, skipping the network and
            // memory checks.
            if (SingleInstance.IsRunApplication(secondRun: false))
            {
                MessageBox.Show(@"Приложение уже запущено.", @"Станция для печати", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            // DetectInternet returns true when connections were found, after it has already shown
            // the error and called Application.Exit, so true here means stop.
            if (DetectInternet())
            {
                return false;
            }
            // CheckMemory gives false only when memory is below the service's minimum and the user
            // presses Cancel; with enough memory, or with OK pressed, startup goes on.
            if (!CheckMemory())
            {
                return false;
            }
            return true;
        }

        private static bool CheckMemory()
        {
            if (!EnvironmentService.MinMemoryForRunApplication())
            {
                // The dialog title is the station name from IAppTitle, resolved when the warning
                // is shown.
                if (MessageBox.Show(@"Внимание!

На рабочей станции не хватает памяти для стабильной работы приложения.

Запустить все равно?", AutofacBuilder.Get<IAppTitle>().GetStationName(), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk)
                        == DialogResult.Cancel)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// IEnvironmentService is resolved right away, so the container must already be built. Each
        /// handler resolves the logger again when its event fires rather than holding one instance.
        /// </summary>
        public static void AttachEvents()
        {
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            AppDomain.CurrentDomain.UnhandledException += (sender, ex) =>
                                                          {
                                                              // Nothing is logged when ExceptionObject is null.
                                                              // For an Exception, ToString gives the type, message
                                                              // and stack trace.
                                                              if (ex.ExceptionObject != null)
                                                                  AutofacBuilder.Get<ILogger>().Error(ex.ExceptionObject.ToString(), expected: true);
                                                          };

            AutofacBuilder.Get<IEnvironmentService>().ModificationCdRom(flag =>
                                                                        {
                                                                            // The callback flag is true for an inserted disc and
                                                                            // false for an ejected one, as the log text shows.
                                                                            AutofacBuilder.Get<ILogger>().Info(flag ? "Диск вставлен" : "Диск извлечен");
                                                                        });

            AutofacBuilder.Get<IEnvironmentService>().VolumeChange((name, flag) =>
                                                                   {
                                                                       // Same pattern for volumes, with the volume name
                                                                       // placed before the inserted or ejected text.
                                                                       AutofacBuilder.Get<ILogger>().Info(flag ? name + " вставлен" : name + " извлечен");
                                                                   });

            // ThreadException catches unhandled exceptions on Windows Forms threads. The two
            // handlers above cover unobserved task faults and any other thread.
            Application.ThreadException += Application_ThreadException;
            Application.ApplicationExit += Application_ApplicationExit;
        }

        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            // Temporary package files are removed first, then IApp is told to exit, and the
            // reactive read service is disposed last.
            AutofacBuilder.Get<IFullPackageManager>().RemoveTemp();
            AutofacBuilder.Get<IApp>().Exit();
            AutofacBuilder.Get<IReactiveReadService<DataEvvetia>>().Dispose();
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Attaching a ThreadException handler stops WinForms from showing its default error
            // dialog. The exception is logged and the application keeps running.
            AutofacBuilder.Get<ILogger>().Error(e.Exception.Message, e.Exception);
        }

        public static void AutofacInit()
        {
            // Init must come first because CheckEnvironment resolves IEnvironmentService from the
            // container that Init sets up.
            AutofacBuilder.Init();
            CheckEnvironment();
        }

        /// <summary>
        /// Callback handed to the WMI service by LogStart, which receives the collected
        /// ComputerInfo. It writes to the text log and adds two journal rows: a StartApp entry with
        /// the computer info and a Default entry with the entry assembly's version.
        /// </summary>
        private static void StartLog(ComputerInfo computerInfo)
        {
            AutofacBuilder.Get<ILogger>().Info(computerInfo.ToString());
            var appSettings = ConfigurationManager.AppSettings;
            
            //Получаем информацию о спользуемом ключе
            string key = appSettings["ComputerUniqueHash"];
            // A missing ComputerUniqueHash setting yields null, and that or an empty value is not
            // logged.
            if (!string.IsNullOrEmpty(key))
            {
                AutofacBuilder.Get<ILogger>().Info(@"Используется ключ {0}", key);
            }
            AutofacBuilder.Get<LoggerLournalRepository>().Add(
                LoggerLournal.Set(ActionEnum.StartApp, computerInfo));
            AutofacBuilder.Get<LoggerLournalRepository>().Add(
                LoggerLournal.Set(ActionEnum.Default, $"Версия приложения: {VersionHelper.ApplicationVersion(Assembly.GetEntryAssembly())}"));
        }
        
        private static void CheckEnvironment()
        {
            // The culture is set before Build runs.
            AutofacBuilder.Get<IEnvironmentService>().SetCulture();
            AutofacBuilder.Get<IEnvironmentService>().Build();
        }

        private static bool DetectInternet()
        {
            // The return value is inverted from the method's name: true means connections exist,
            // the error was shown and exit was requested.
            if (AutofacBuilder.Get<IPingService>().DetectInternet())
            {
                MessageBox.Show(@"Внимание!

На рабочей станции обнаружены действующие сетевые подключения!

Работа станции при наличии сетевых подключений запрещена.
Отключите все имеющиеся подключения, включая WiFi соединения.", @"Ошибка",
   MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Exit only requests that message loops close. The true result also makes
                // Configure return false, so the caller can avoid going further.
                Application.Exit();
                return true;
            }
            return false;
        }

        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Flatten unwraps nested AggregateExceptions, so an aggregate holding another
            // aggregate with two errors logs two separate entries.
            foreach (var ex in e.Exception.Flatten().InnerExceptions)
                AutofacBuilder.Get<ILogger>().Error(ex, expected: true);
            // Marking the exception observed keeps the runtime's unobserved-exception policy from
            // escalating it.
            e.SetObserved();
        }

        /// <summary>
        /// Being async void, the method returns to its caller at the await, so the caller cannot
        /// wait for the databases to be ready. Failures are reported through the message box in the
        /// catch below.
        /// </summary>
        public static async void InitializeDatabase(bool initScanStructure = false)
        {
            var waiting = new WaitingForm(false);
            var isComlete = false;
            try
            {
                // The database work runs as a task started by Task.Factory.StartNew. The waiting
                // form is handled on the calling thread.
                var task = Task.Factory.StartNew(
                    () =>
                    {
                        InitialiseDataBase();

                        if (initScanStructure)
                        {
                            InitializeScanDb();
                        }
                    }).ContinueWith(
                    t =>
                    {
                        // The continuation runs whether the work succeeded or failed. It closes
                        // the form through DoInvoke instead of calling Close directly.
                        isComlete = true;
                        waiting.DoInvoke(() => waiting.Close());

                        if (t.IsFaulted)
                        {
                            if (t.Exception != null)
                            {
                                // Rethrowing t.Exception faults the continuation task. Awaiting
                                // WhenAll then throws this same AggregateException, whose
                                // InnerExceptions are the initialization errors, such as the
                                // InvalidOperationException from InitialiseDataBase.
                                throw t.Exception;
                            }
                        }
                    });

                // If the work already finished, the waiting form is not opened at all, so no form
                // is left open with nothing to close it.
                if (!isComlete)
                {
                    waiting.Run(null, "Подождите, идет загрузка приложения ...");
                }

                await Task.WhenAll(task);
            }
            catch (AggregateException ex)
            {
                // Builds one line per inner exception. A double failure in InitialiseDataBase
                // yields one exception whose message carries all five instruction lines.
                var sb = new StringBuilder();
                foreach (var ie in ex.InnerExceptions)
                {
                    sb.AppendLine(ie.Message);
                }

                MessageBox.Show(sb.ToString(), @"Ошибка инициализации БД", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
        }

        private static void Program_OnError(string message)
        {
            AutofacBuilder.Get<ILogger>().Error(message, expected: true);
        }

        private static void InitializeScanDb()
        {
            // Checked first, so a machine without LocalDB gets a direct message instead of two
            // failed attempts.
            if (!SqlLocalDbApi.IsLocalDBInstalled())
            {
                throw new Exception("SQL LocalDB не установлен.");
            }

            var isInit = InitScanDb();

            if (!isInit)
            {
                // The retry stops and deletes the MSSQLLocalDB instance before connecting again.
                // The retry runs only when the first attempt returned false.
                isInit = InitScanDb(true);
            }

            if (!isInit)
            {
                var sb = new StringBuilder();

                sb.AppendLine("Произошла ошибка инициализации БД!");
                sb.AppendLine(
                    "1.Убедитесь, что запуск приложения выполняется в учетной записи с правами локального администратора;");
                sb.AppendLine("2.Добавьте приложение в исключения установленного антивирусного ПО;");
                sb.AppendLine(
                    @"3.Убедитесь, что текущая учетная запись имеет полный доступ к папке %localappdata%\Microsoft\Microsoft SQL Server Local DB.");
                sb.AppendLine("В случае повторения ошибки обратитесь в службу технической поддержки.");
                // Thrown as a plain Exception. The continuation in InitializeDatabase wraps it
                // into an AggregateException in the same way as the other path.
                throw new Exception(sb.ToString());
            }
        }

        private static bool InitScanDb(bool withRecreateInstance = false)
        {
            try
            {
                if (withRecreateInstance)
                {
                    SqlLocalDbApi.StopInstance("MSSQLLocalDB");
                    // MSSQLLocalDB is the default LocalDB instance name, and the instance must be
                    // stopped before it can be deleted.
                    SqlLocalDbApi.DeleteInstance("MSSQLLocalDB");
                }

                
                // Resolved through CommonServiceLocator rather than AutofacBuilder.
                var dbi = CommonServiceLocator.ServiceLocator.Current.GetInstance<ScanDbInitializer>() ;
                
                // SetInitializer registers the initializer for ScanDb contexts. The explicit
                // InitializeDatabase call below runs it now, so any error is raised inside this
                // try block.
                Database.SetInitializer<ScanDb>(dbi);
                using (var scanDb = new ScanDb())
                {
                    dbi.InitializeDatabase(scanDb);
                }

                return true;
            }
            catch (Exception ex)
            {
                // The logger may not be registered yet. Errors are swallowed and turned into false
                // so the caller can retry.
                if (AutofacBuilder.IsRegistered<ILogger>())
                {
                    AutofacBuilder.Get<ILogger>()?.Error("Ошибка инициализации БД.", ex);
                }
                return false;
            }
        }

        private static void  InitialiseDataBase()
        {
            // The && short-circuits: InitDb(true) runs only if the first attempt fails, and the
            // exception is thrown only when both attempts return false.
            if (!(InitDb()) && !(InitDb(true)))
            {
                var sb = new StringBuilder();

                sb.AppendLine("Произошла ошибка инициализации БД!");
                sb.AppendLine("1.Убедитесь, что запуск приложения выполняется в учетной записи с правами локального администратора;");
                sb.AppendLine("2.Добавьте приложение в исключения установленного антивирусного ПО;");
                sb.AppendLine(@"3.Убедитесь, что текущая учетная запись имеет полный доступ к папке %localappdata%\Microsoft\Microsoft SQL Server Local DB.");
                sb.AppendLine("В случае повторения ошибки обратитесь в службу технической поддержки.");
                throw new InvalidOperationException(sb.ToString());
            }

        }

        private static bool InitDb(bool withRecreateInstance = false)
        {
            try
            {
                if (withRecreateInstance)
                {
                    SqlLocalDbApi.StopInstance("MSSQLLocalDB");
                    SqlLocalDbApi.DeleteInstance("MSSQLLocalDB");
                }

                // Follows the same pattern as InitScanDb, but uses the custom migration
                // initializer and a context built from ConnectionStringBuilder.Build().
                var database = new CustomMigrateDatabaseToLatestVersion();
                Database.SetInitializer(database);
                using (var context = new EFDbContext(ConnectionStringBuilder.Build()))
                {
                    database.InitializeDatabase(context);
                }
                return true;
            }
            catch (Exception ex)
            {
                if (AutofacBuilder.IsRegistered<ILogger>())
                {
                    AutofacBuilder.Get<ILogger>()?.Error("Ошибка инициализации БД.", ex);
                }
                return false;
            }
        }

        /// <summary>
        /// Удаление пакетов, которые уже были распечатаны и которые не нужно сохранять
        /// </summary>
        public static void RemovePackages()
        {
            // Keeps only exams whose protocol was printed and for which Events.IsInternet is true.
            // ToArray takes a snapshot before any package is removed, so removal does not change
            // the sequence being iterated. Each package is removed with false as the second
            // argument.
            AutofacBuilder.Get<ExamInfoRepository>().GetAll().Where(x => x.ProtocolPrinted && Events.IsInternet(x))
                .ToArray().Do(x => AutofacBuilder.Get<IFullPackageManager>().RemovePackage(x, false));
        }

        public static void InitializeScanApi()
        {
            // The scan manager is resolved and initialized only when Events.IsScanAllowed returns
            // true.
            if (Events.IsScanAllowed())
            {
                ServiceLocator.Current.GetInstance<IScanManager>().InitializeScanApi();
            }
        }

        /// <summary>
        /// Логирование события запуска приложения
        /// </summary>
        public static void LogStart()
        {
            // StartLog runs whenever the WMI service invokes it with the collected ComputerInfo;
            // this call only hands it over.
            AutofacBuilder.Get<IWmiService>().Start(StartLog);
        }
    }
}
