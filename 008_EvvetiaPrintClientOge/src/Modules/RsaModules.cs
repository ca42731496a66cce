/*
 * Autofac module that wires the RSA crypto and token-login services for the Oge client; Program
 * registers it inside its OnInit handler. Only the crypto helper and the crypto service are
 * singletons. Every other type here gets a new instance on each resolve.
 */
using Autofac;
using Autofac.Core;
using Evvetia.Crypto.Interfaces;
using Evvetia.Crypto.Rsa;
using Evvetia.Crypto.Rsa.Helpers;
using Evvetia.Crypto.UI;
using Evvetia.Crypto.WinForm.UI;
using Evvetia.Crypto.WinForm.UI.MessageWinForms;
using Evvetia.Print.Datasource.Repository;

namespace Evvetia.Print.Client.Oge.Modules
{
    public class RsaModules : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<CryptoHelper>().As<ICryptoHelper>().SingleInstance();
            builder.RegisterType<RsaCheckTokenService>().As<ICheckTokenService>();
            builder.RegisterType<CspMessageWinForms>().As<ICspMessage>();
            builder.RegisterType<LogInForm>().As<ILogin>();
            builder.RegisterType<LogInFormController>().As<ILogInFormCsp>();
            builder.RegisterType<LogInFormService>();


            // OnActivating runs when the singleton is first built, so the token container from the
            // repository is loaded only once. If Get returns null, null is passed as the
            // container.
            builder.RegisterType<RsaCryptoService>().As<ICryptoService>().SingleInstance()
                .OnActivating(x =>
                {
                    var info = x.Context.Resolve<TokenOgeInfoRepository>().Get();
                    x.Instance.LoadContainer(info?.OgeTokenConatiner,null);
                });
        }
    }
}
