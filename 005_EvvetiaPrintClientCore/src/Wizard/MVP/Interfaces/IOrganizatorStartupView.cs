/*
 * Wizard view that adds only an OnStart event.
 */
using Evvetia.Common.MVP.Wizard;
using System;

namespace Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;

public interface IOrganizatorStartupView : IWizardView
{
    event Action OnStart;
}
