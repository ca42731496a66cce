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

        /// <summary>An optical drive got a disc (true) or lost it (false).</summary>
        event Action<bool> OnCdRomChange;
    }

    /// <summary>
    /// Watches the removable drives and the print jobs (once a second) and raises an event for each
    /// change since the last look.
    /// </summary>
    public class WMIEvents : IWMIEvents, IDisposable
    {
        private readonly Timer _timer;
        private readonly object _sync = new object();
        private Dictionary<string, bool> _drives;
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

        public event Action<bool> OnCdRomChange;

        private void Poll()
        {
            if (!Monitor.TryEnter(_sync))
            {
                return;
            }

            try
            {
                // The new state is kept before the handlers run, so a failing handler is not
                // called again for the same change on the next tick.
                var drives = Drives();
                var removed = _drives.Where(x => !drives.ContainsKey(x.Key)).ToList();
                var arrived = drives.Where(x => !_drives.ContainsKey(x.Key)).ToList();
                _drives = drives;
                foreach (var drive in removed)
                {
                    OnVolumeChange?.Invoke(drive.Key, false);
                    if (drive.Value)
                    {
                        OnCdRomChange?.Invoke(false);
                    }
                }

                foreach (var drive in arrived)
                {
                    OnVolumeChange?.Invoke(drive.Key, true);
                    if (drive.Value)
                    {
                        OnCdRomChange?.Invoke(true);
                    }
                }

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

        /// <summary>Root path of each drive now present, with whether it is optical.</summary>
        private static Dictionary<string, bool> Drives() => Host.Drives().GroupBy(x => x.Path).ToDictionary(x => x.Key, x => x.First().IsOptical);

        private static Dictionary<int, HostPrintJob> Jobs() => Host.PrintJobs().ToDictionary(x => x.Id);

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
