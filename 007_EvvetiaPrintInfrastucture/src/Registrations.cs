/*
 * Adds handlers to AutofacBuilder.OnInit that fill an Autofac ContainerBuilder with the print
 * station's services; nothing is registered until that event is raised with a builder.
 * RegisterIocPingService supplies only the logger and ping service that Configurator's startup
 * checks resolve. RegistryIoc registers everything else. Most services are single instances shared
 * by all resolves. Views, presenters, PingService and CryptoEvvetiaCreator get a new object per
 * resolve.
 */
using Autofac;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Dialog;
using Evvetia.Common.Entitis;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.MVP.Interfaces;
using Evvetia.Common.MVP.Views;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Common.Observer;
using Evvetia.Common.WMI;
using Evvetia.Crypto.Infrastructure.KeyPassword;
using Evvetia.Creator;
using Evvetia.Creator.FullPackages;
using Evvetia.Creator.Package;
using Evvetia.Creator.ReadWriteCryptoEvvetia;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Client.Core.Observer;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Services.MessageConstructor;
using Evvetia.Print.Client.Core.Wizard;
using Evvetia.Print.Client.Core.Wizard.Configuration;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Client.Core.Wizard.Dialogs.MVP;
using Evvetia.Print.Client.Core.Wizard.MVP;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Client.Core.Wizard.View;
using Evvetia.Print.Datasource.DbContext;
using Evvetia.Print.Datasource.Repository;
using Logger.Logger;

namespace Evvetia.Print.Infrastucture
{
    /// <summary>
    /// Holds only static methods. Each method adds one handler to OnInit, and the registrations
    /// take effect when that handler runs.
    /// </summary>
    public class Registrations
    {
        public static void RegisterIocPingService()
        {
            // Calling this twice adds a second handler, so the same types would be registered
            // twice and Autofac would use the last registration for each service.
            AutofacBuilder.OnInit += builder =>
                                     {
                                         // SingleInstance makes every ILogger resolve return the
                                         // same Logger. The order of SingleInstance and As in the
                                         // fluent chain does not matter to Autofac.
                                         builder.RegisterType<Logger.Logger.Logger>().SingleInstance().As<ILogger>();
                                         // Without SingleInstance, each resolve of IPingService
                                         // builds a new PingService.
                                         builder.RegisterType<PingService>().As<IPingService>();
                                     };
        }

        public static void RegistryIoc()
        {
            AutofacBuilder.OnInit += builder =>
                                     {
                                         // Registered only as the interface, so resolving
                                         // SymmetricKeyContainerService by its concrete type would
                                         // fail.
                                         builder.RegisterType<SymmetricKeyContainerService>().As<ISymmetricKeyContainerService>().SingleInstance();
                                         
                                         builder.RegisterType<FullPackageCreator>().SingleInstance().As<IFullPackageCreator>();
                                         builder.RegisterType<PackageCreator>().SingleInstance().As<IPackageCreator>();
                                         // Types registered without As, like this repository, are
                                         // resolvable only as their own type. Configurator depends
                                         // on this when it resolves ExamInfoRepository and
                                         // LoggerLournalRepository by concrete type.
                                         builder.RegisterType<TokenOgeInfoRepository>().SingleInstance();
                                         //наблюдатели
                                         builder.RegisterType<ExamTracker>().SingleInstance();
                                         builder.RegisterType<EvvetiaCreator>().SingleInstance().As<IEvvetiaCreator>();
                                         // No SingleInstance here, unlike EvvetiaCreator, so each
                                         // resolve creates a new ICryptoEvvetiaCreator.
                                         builder.RegisterType<CryptoEvvetiaCreator>().As<ICryptoEvvetiaCreator>();
                                         builder.RegisterType<PrintDbWrapper>().SingleInstance();

                                         builder.RegisterType<AdditionalPrintInfoRepository>().SingleInstance();
                                         builder.RegisterType<AuditoriumInfoRepository>().SingleInstance();
                                         builder.RegisterType<ExamInfoRepository>().SingleInstance();
                                         builder.RegisterType<StationInfoRepository>().SingleInstance();
                                         builder.RegisterType<ExamRepository>().SingleInstance();
                                         builder.RegisterType<LoggerLournalRepository>().SingleInstance();
                                         builder.RegisterType<PrintDocumentInfoRepository>().SingleInstance();
                                         builder.RegisterType<RegionRepository>().SingleInstance();
                                         builder.RegisterType<SubjectRepository>().SingleInstance();
                                         builder.RegisterType<WaveRepository>().SingleInstance();

                                         builder.RegisterType<PrinterConfiguration>().SingleInstance().As<IPrinterConfiguration>();
                                         builder.RegisterType<PrinterService>().SingleInstance().As<IPrinterService>();

                                         builder.RegisterType<CdRomService>().SingleInstance().As<ICdRomService>();

                                         // The NamedParameter supplies true to a constructor
                                         // parameter named withUsb. Autofac matches it by name, so
                                         // renaming that parameter would break the match.
                                         builder.RegisterType<WmiService>().SingleInstance().As<IWmiService>()
                                                .WithParameters(new[] { new NamedParameter("withUsb", true) });

                                         builder.RegisterType<WMIEvents>().SingleInstance().As<IWMIEvents>();

                                         builder.RegisterType<UsbPrinterResolver>().SingleInstance().As<IUsbPrinterResolver>();
                                         builder.RegisterType<App>().SingleInstance().As<IApp>();

                                         builder.RegisterType<EnvironmentService>().SingleInstance().As<IEnvironmentService>();

                                         // Registered under the closed generic
                                         // IReactiveReadService<DataEvvetia>, the exact service
                                         // Configurator disposes on application exit. Other type
                                         // arguments are not covered by this line.
                                         builder.RegisterType<ReactiveReadService>().SingleInstance().As<IReactiveReadService<DataEvvetia>>();

               
                                         builder.RegisterType<PackageFileSelector>().SingleInstance().As<IPackageFileSelector>();
                                         builder.RegisterType<FullPackageFileSelector>().SingleInstance().As<IFullPackageFileSelector>();

                                         // Fully qualified because Evvetia.Print.Infrastucture
                                         // also contains a class named Configurator.
                                         builder.RegisterType<Evvetia.Print.Client.Core.Wizard.Configuration.Configurator>().SingleInstance().As<IConfigurator>();
                                         builder.RegisterType<ApplicationMessage>().SingleInstance().As<IApplicationMessage>();

                                         // Views are registered without SingleInstance, so each
                                         // resolve creates a new view object.
                                         builder.RegisterType<AuditoriumInfoView>().As<IAuditoriumInfoView>();
                                         builder.RegisterType<CheckRequirementsView>().As<ICheckRequirementsView>();
                                         builder.RegisterType<EvvetiaWindowView>().As<IEvvetiaWindowView>();

                                         // The presenter is registered as its own type with the
                                         // default per-resolve lifetime.
                                         builder.RegisterType<EvvetiaWindowPresenter>();
                                         // withoutKey is fixed to true for the constructor of
                                         // every ITokenValidation resolved.
                                         builder.RegisterType<TokenRequestForm>()
                                                .As<ITokenValidation>()
                                                .WithParameter("withoutKey", true);
                                         // Each presenter gets its wizardType constructor argument
                                         // here. CheckTokenPresenter gets CheckToken, while the
                                         // other three get Print.
                                         builder.RegisterType<CheckRequirementsPresenter>().WithParameter("wizardType", WizardType.Print);
                                         builder.RegisterType<AuditoriumInfoPresenter>().WithParameter("wizardType", WizardType.Print);
                                         builder.RegisterType<CheckTokenPresenter>().WithParameter("wizardType", WizardType.CheckToken);
                                         builder.RegisterType<KeyUploadPresenter>().WithParameter("wizardType", WizardType.Print);

                                         builder.RegisterType<KeyUploadView>().As<IKeyUploadView>();
                                         // Runs the AutoRegistry extension over the assembly that
                                         // contains WizardForm. For any service it also registers,
                                         // the registrations that follow take precedence, because
                                         // Autofac uses the last registration.
                                         builder.AutoRegistry(typeof(WizardForm).Assembly);

                                         // AuditoryReporter is shared as a single instance. The
                                         // presenter and view below are created anew per resolve.
                                         builder.RegisterType<AuditoryReporter>().SingleInstance();
                                         builder.RegisterType<PrepareForCheckEMPresenter>();
                                         builder.RegisterType<PrepareForCheckEMView>().As<IPrepareForCheckEMView>();

                                   };

        }
    }
}
