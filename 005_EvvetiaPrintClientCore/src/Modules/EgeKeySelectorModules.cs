/*
 * Autofac module that registers CryptoKeySelector as ICryptoKeySelector, creating a new instance
 * on each resolve.
 */
using Autofac;
using Evvetia.Print.Client.Core.Crypto;
using Evvetia.Print.Client.Core.Crypto.Rsa;

namespace Evvetia.Print.Client.Core.Modules
{
    public class EgeKeySelectorModules : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder
                .RegisterType<CryptoKeySelector>()
                .As<ICryptoKeySelector>();
        }
    }
}
