/*
 * Starts the print station. If another instance is already running, it stops at once. Otherwise it
 * queues the container registrations and sets the configuration to Rsa encryption with Oge UI and
 * exam type. It then initialises Autofac, the database and logging. If Configurator.Configure
 * succeeds, it runs WizardForm as the main window and logs start and exit around it; if not, it
 * exits. RegistryIoc only attaches a handler to AutofacBuilder.OnInit. The registrations, the
 * resource-manager swap and the module loads therefore happen when that event fires, not when
 * RegistryIoc is called.
 */
using AutoMapper;
using Autofac;
using Evvetia.Common;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Configurations;
using Evvetia.Common.Helper;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Crypto.Infrastructure.KeyPassword;
using Evvetia.Crypto.PasswordKeyServices;
using Evvetia.Crypto.Rsa;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.MappersProfile;
using Evvetia.Print.Client.Core.Modules;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Services.EvvetiaManager;
using Evvetia.Print.Client.Core.Wizard;
using Evvetia.Print.Client.Oge.Modules;
using Evvetia.Print.Client.Oge.Properties;
using Evvetia.Print.Client.Oge.Reports;
using Evvetia.Print.Client.Oge.Services;
using Evvetia.Print.Client.Oge.UiSettings;
using Evvetia.Print.DemoKims.Oge;
using Evvetia.Print.Infrastucture;
using Evvetia.Serializer.Serializer;
using Evvetia.Serializer.Serializer.SerializeFormatters;
using Scheduler;
using Scheduler.Core;
using Scheduler.Oge;
using System;
using System.Windows.Forms;
using IPrintPrepareUiManager = Evvetia.Print.Client.Core.Core.Common.IPrintPrepareUiManager;

namespace Evvetia.Print.Client.Oge
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            // A true result means another copy is running; the user is told so, and Main returns
            // before any setup is done.
            if (SingleInstance.IsRunApplication(false, true))
            {
                MessageBox.Show("Приложение уже запущено.", "Станция для печати", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            DesignTimeHelper.IsInDesignMode = false;
            Configurator.SetVisualStyles();
            Registrations.RegisterIocPingService();
            Registrations.RegistryIoc();
            // Runs after the shared Registrations calls and before Configurator.AutofacInit, so
            // this OnInit handler is already attached when AutofacInit runs.
            RegistryIoc();
            // Must be set before the UI managers are used. AuditoryInfoUiManager,
            // CheckTokenUiManager and CheckRequirementsUiManager read these values on every
            // property access.
            ConfigurationService.ConfigurationItem = new ConfigurationItem()
            {
                EncryptionType = EncryptionType.Rsa,
                UiType = UiTechnology.Oge,
                ExamType = Scheduler.Core.Enums.ExamType.Oge
            };
            Configurator.AutofacInit();
            Configurator.InitializeDatabase(false);
            Configurator.LogStart();

            // Only a true result starts the wizard. Application.Run blocks until WizardForm
            // closes, so the exit log entry is written after the window is gone.
            if (Configurator.Configure())
            {
                Configurator.AttachEvents();
                MemoryServiceEvvetia.Init();
                AutofacBuilder.Get<ILogger>().LoggerState("Program", "Application Print Start", true, "Запуск Cтанции Печати");
                Application.Run(new WizardForm());
                AutofacBuilder.Get<ILogger>().LoggerState("Program", "Application Print Exit", true, "Закрытие Станции Печати");
            }
            else
            {
                // No message loop has been started at this point, so Main simply ends after this
                // call.
                Application.Exit();
            }
        }

        private static void RegistryIoc()
        {
            AutofacBuilder.OnInit += builder =>
            {

                // One mapper is built from the maps in the named assembly plus ExamTypeProfile. It
                // is registered as an instance, so every consumer gets the same object.
                IMapper mapper = new MapperConfiguration(cfg =>
                {
                    cfg.AddMaps("Evvetia.Print.Datasource");
                    cfg.AddProfile<ExamTypeProfile>();
                }).CreateMapper();

                builder.RegisterInstance(mapper);


                // Each registration marked SingleInstance yields one shared object per container;
                // the Rsa crypto singletons are added by RsaModules below.
                builder.RegisterType<DemoEvvetiaResourceService>().As<IDemoEvvetiaResource>().SingleInstance();
                builder.RegisterType<DataPackageSerialiser>().As<IDataPackageSerialiser>().SingleInstance();
                builder.RegisterType<FullPackageManagerOge>().As<IFullPackageManager>().SingleInstance();
                builder.RegisterType<SymmetricKeyContainerService>().As<ISymmetricKeyContainerService>().SingleInstance();


                builder.RegisterType<KeyPasswordService>().SingleInstance().As<IKeyPasswordService>();

                builder.RegisterType<WizardStepsBuilder>().SingleInstance().As<IWizardStepsBuilder>();

                // Points the Client.Core Resources lookups at this project's resources. This runs
                // inside the handler, so it takes effect only when OnInit fires.
                Evvetia.Print.Client.Core.Properties.Resources.ResourceManager = Resources.ResourceManager;
                builder.RegisterType<SerializeFormatterOge>().As<ISerializeFormatter>().SingleInstance();
                builder.RegisterType<CryptoSerializer>().As<IBSerializer>().SingleInstance();

                // Each template source returns one string resource of this project.
                builder.RegisterType<Protocol0101Source>().As<Evvetia.Print.Client.Core.Interfaces.Reports.IProtocol0101Source>().SingleInstance();
                builder.RegisterType<Protocol23Source>().As<Evvetia.Print.Client.Core.Interfaces.Reports.IProtocol23Source>().SingleInstance();
                builder.RegisterType<Protocol2301Source>().As<Evvetia.Print.Client.Core.Interfaces.Reports.IProtocol2301Source>().SingleInstance();

                // These managers hold only fixed texts and flags for the wizard pages; some of
                // those values are read from ConfigurationService.
                builder.RegisterType<StationInfoUiManager>().As<IStationInfoUiManager>().SingleInstance();
                builder.RegisterType<AuditoryInfoUiManager>().As<IAuditoryInfoUiManager>().SingleInstance();
                builder.RegisterType<AdditionalPrintUiManager>().As<IAdditionalPrintUiManager>().SingleInstance();
                builder.RegisterType<ListeningForceRequestUiManager>().As<IListeningForceRequestUiManager>().SingleInstance();
                builder.RegisterType<CheckTokenUiManager>().As<ICheckTokenUiManager>().SingleInstance();
                builder.RegisterType<CheckRequirementsUiManager>().As<ICheckRequirementsUiManager>().SingleInstance();
                builder.RegisterType<KeyLoadUiManager>().As<IKeyLoadUiManager>().SingleInstance();
                builder.RegisterType<PrintPrepareUiManager>().As<IPrintPrepareUiManager>().SingleInstance();
                builder.RegisterType<PrintCompleteUiManager>().As<IPrintCompleteUiManager>().SingleInstance();
                builder.RegisterType<HeaderUiManager>().As<IHeaderUiManager>().SingleInstance();

                builder.RegisterType<Evvetia.Common.CommonConstants.OgeConstants>().As<Evvetia.Common.CommonConstants.ICommonConstants>().SingleInstance();

                // RsaModules registers the crypto service whose activation loads the token
                // container.
                builder.RegisterModule(new RsaModules());
                builder.RegisterModule(new OgeModules());
                builder.RegisterModule(new RsaOgeKeySelectorModules());


                RegistrySchedulerOge(builder);
            };
        }

        /// <summary>
        /// Registers the Oge source for each scheduler interface with a new instance per resolve,
        /// plus one shared IScheduleManager.
        /// </summary>
        private static void RegistrySchedulerOge(ContainerBuilder builder)
        {
            builder.RegisterType<ExamSourceOge>().As<IExamSource>();
            builder.RegisterType<RegionSourceOge>().As<IRegionSource>();
            builder.RegisterType<SubjectSourceOge>().As<ISubjectSource>();
            builder.RegisterType<WaveSourceOge>().As<IWaveSource>();
            builder.RegisterType<ScheduleManager>().As<IScheduleManager>().SingleInstance();
        }
    }
}
