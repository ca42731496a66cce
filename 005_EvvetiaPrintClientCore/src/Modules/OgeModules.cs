/*
 * Autofac module that wires the Oge implementations of the app title, package validator, region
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
	public class OgeModules : Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			builder
				.RegisterType<OgeAppTitle>()
				.As<IAppTitle>()
				.SingleInstance();

			// Executes at module load, before anything is resolved, and sets up validator messages
			// with the Oge20 initializer.
			EvvetiaValidatorMessage.InitValidatorMessage(new EvvetiaValidatorMessageOge20Initializer());
			// The validator is created per resolve, while the title and the managers are
			// singletons.
			builder.RegisterType<FullPackageValidatorOge20>().As<IKeyFullPackageValidator>();
			builder
				.RegisterType<RegionSourceOge20Manager>()
				.As<IRegionSourceManager>()
				.SingleInstance();
			builder
				.RegisterType<OgeUIManager>()
				.SingleInstance()
				.As<IUIManager>();
			builder
				.RegisterType<OgeEvvetiaManager>()
				.SingleInstance()
				.As<IEvvetiaManager>();
			builder
				.RegisterType<OgePrintItemManager>()
				.SingleInstance()
				.As<IPrintItemManager>();
		}
	}
}
