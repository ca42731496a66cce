using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WmiHost;

namespace Evvetia.Common.WMI
{
    public interface IWMIEvents
    {
        /// <summary>A print job changed its status or left the spooler.</summary>
        event EventHandler<WmiEventArrivedEventArgs> OnPrintingChangeStatus;

        /// <summary>A drive (its root path) arrived (true) or was removed (false).</summary>
        event Action<string, bool> OnVolumeChange;
    }

    /// <summary>
    /// Watches the removable drives and the print jobs (once a second) and raises an event for each
    /// change since the last look.
    /// </summary>
    public class WMIEvents : IWMIEvents, IDisposable
    {
        private readonly Timer _timer;
        private readonly object _sync = new object();
        private HashSet<string> _drives;
        private Dictionary<int, HostPrintJob> _jobs;

        public WMIEvents()
        {
            _drives = Drives();
            try
            {
                _jobs = Jobs();
            }
            catch (Exception)
            {
                // No spooler: every job seen later counts as new.
                _jobs = new Dictionary<int, HostPrintJob>();
            }

            _timer = new Timer(_ => Poll(), null, 1000, 1000);
        }

        public event EventHandler<WmiEventArrivedEventArgs> OnPrintingChangeStatus;

        public event Action<string, bool> OnVolumeChange;

        private void Poll()
        {
            if (!Monitor.TryEnter(_sync))
            {
                return;
            }

            try
            {
                var drives = Drives();
                foreach (var removed in _drives.Except(drives))
                {
                    OnVolumeChange?.Invoke(removed, false);
                }

                foreach (var arrived in drives.Except(_drives))
                {
                    OnVolumeChange?.Invoke(arrived, true);
                }

                _drives = drives;

                var jobs = Jobs();
                foreach (var job in _jobs.Values)
                {
                    if (!jobs.TryGetValue(job.Id, out var now) || now.State != job.State)
                    {
                        OnPrintingChangeStatus?.Invoke(this, new WmiEventArrivedEventArgs(job.Document));
                    }
                }

                _jobs = jobs;
            }
            catch (Exception)
            {
                // A failed look (spooler down, drive unmounting) is retried on the next tick.
            }
            finally
            {
                Monitor.Exit(_sync);
            }
        }

        private static HashSet<string> Drives() => new HashSet<string>(Host.Drives().Select(x => x.Path));

        private static Dictionary<int, HostPrintJob> Jobs() => Host.PrintJobs().ToDictionary(x => x.Id);

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
