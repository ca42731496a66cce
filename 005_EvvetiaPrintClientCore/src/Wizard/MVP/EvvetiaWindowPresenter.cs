/*
 * Shows the additional part of a window after a seven-second delay unless the application exits
 * first. The constructor subscribes to the app's exit event and queues RunTicker on the task pool.
 * RunTicker waits on the shared handle that OnAppExit signals, then unsubscribes, and shows the
 * extra content only if no exit was requested.
 */
using System;
using System.Drawing;
using Evvetia.Common;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Entitis;
using Evvetia.Common.Helper;
using Evvetia.Common.MVP.Presenters;
using Evvetia.Common.Services;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;

namespace Evvetia.Print.Client.Core.Wizard.MVP
{
    public class EvvetiaWindowPresenter : BasePresenter<IEvvetiaWindowView>
    {
        private bool _stopTimer;
        private readonly EventHandleLock _waitHandler = new EventHandleLock();
        public EvvetiaWindowPresenter(IEvvetiaWindowView view)
            : base(view, null)
        {
            AutofacBuilder.Get<IApp>().OnExit += OnAppExit;

            TaskPool.WorkItem(RunTicker);
        }

        private void OnAppExit()
        {
            // The flag is set before the handle is signalled, so the woken RunTicker sees it and
            // skips ShowAdditional.
            _stopTimer = true;
            _waitHandler.Set();
        }

        public void RunTicker()
        {
            _waitHandler.WaitEvent(TimeSpan.FromSeconds(7));
            AutofacBuilder.Get<IApp>().OnExit -= OnAppExit;
            if (!_stopTimer)
            {
                View.ShowAdditional();
            }

        }

        public Size GetSize()
        {
            return View.GetSize();
        }

        public void SetText(string title, string bold, string additionalText)
        {
            View.SetText(title, bold, additionalText);
        }

    }
}
