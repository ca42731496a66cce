/*
 * Holds the keyed presenter lookup injected by Autofac and publishes the most recently constructed
 * instance through the static Instance property.
 */
using Clients.Common.ContainerControls.Core;

namespace Clients.Common.ContainerControls
{
    using Autofac.Features.Indexed;
    using System.Windows.Forms;

    public class ApplicationCore
    {
        public readonly IIndex<string, IPresenter<UserControl>> Presenters;


        public static ApplicationCore Instance { get; private set; }

        public ApplicationCore(IIndex<string, IPresenter<UserControl>> presenters)
        {
            this.Presenters = presenters;

            Instance = this;
        }



    }
}
