/*
 * Autofac module that wires the Ege implementations of the app title, package validator, region
 * source manager, and the UI, main and print item managers.
 */
using Autofac;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.KeyFullPackageValidators;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Services.EvvetiaManager;
using Evvetia.Print.Client.Core.Services.RegionSourceManagers;
using Evvetia.ValidationMessage;

namespace Evvetia.Print.Client.Core.Modules
{
    public class EgeModules : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder
                .RegisterType<EgeAppTitle>()
                .As<IAppTitle>()
                .SingleInstance();
            // Runs when the module loads, during container building rather than on resolve; it
            // passes null where the Oge module passes an initializer.
            EvvetiaValidatorMessage.InitValidatorMessage(null);
            // Registered without SingleInstance, so each resolve creates a new validator; the
            // other services in this module are shared singletons.
            builder
                .RegisterType<FullPackageValidatorEge>()
                .As<IKeyFullPackageValidator>();
            builder
                .RegisterType<RegionSourceManager>()
                .As<IRegionSourceManager>()
                .SingleInstance();
            builder
                .RegisterType<EgeUIManager>()
                .SingleInstance()
                .As<IUIManager>();
            builder
                .RegisterType<EgeEvvetiaManager>()
                .SingleInstance()
                .As<IEvvetiaManager>();
            builder
                .RegisterType<EgePrintItemManager>()
                .SingleInstance()
                .As<IPrintItemManager>();
        }
    }
}
