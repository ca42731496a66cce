using System;
using System.Threading;
using Evvetia.Common.Extensions;

namespace Evvetia.Common.MVP.Wizard
{
    /// <summary>
    /// Runs a view's long work off the UI thread: StartProcess before it, EndProcess (on the UI
    /// thread) after it, unless the process was broken.
    /// </summary>
    public class ViewProcessor
    {
        private readonly WizardViewBase _view;
        private Thread _thread;
        private volatile bool _broken;

        public ViewProcessor(WizardViewBase view)
        {
            _view = view;
        }

        public bool InProgress => _thread?.IsAlive == true;

        public void RunProcess(Action action)
        {
            _broken = false;
            _view.StartProcess();
            _thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (ThreadAbortException)
                {
                    Thread.ResetAbort();
                }
                catch (Exception ex)
                {
                    _view.Logger.Error(ex, true);
                }

                if (!_broken)
                {
                    _view.DoInvoke(_view.EndProcess);
                }
            }) { IsBackground = true };
            _thread.Start();
        }

        /// <summary>Ends the process without EndProcess; called from elsewhere, it stops the work.</summary>
        public void BreakProcess()
        {
            _broken = true;
            if (InProgress && Thread.CurrentThread != _thread)
            {
                _thread.Abort();
            }
        }
    }
}
