using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Evvetia.Common.Helper
{
    /// <summary>
    /// Modal "please wait" window. <see cref="Run(IWin32Window, string)"/> blocks until the window is
    /// closed by <see cref="Close"/>, from any thread, or by the end of the work given to Run. A Close
    /// that comes before Run means the wait is already over, so Run then returns at once. With
    /// isTimeout the break button appears after <see cref="BreakTimeout"/>; it raises BreakProcess
    /// and closes the window.
    /// </summary>
    public class WaitingForm : Form
    {
        public static readonly TimeSpan BreakTimeout = TimeSpan.FromSeconds(30);

        private readonly object _sync = new object();
        private readonly Label _message;
        private readonly Button _break;
        private readonly Timer _timer;
        private bool _closeRequested;

        public WaitingForm(bool isTimeout)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ControlBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(420, 110);
            Text = "Подождите";
            _message = new Label { Dock = DockStyle.Top, Height = 50, TextAlign = ContentAlignment.MiddleCenter };
            var progress = new ProgressBar { Dock = DockStyle.Top, Style = ProgressBarStyle.Marquee, Height = 20 };
            _break = new Button { Text = "Прервать", Dock = DockStyle.Bottom, Visible = false };
            _break.Click += (s, e) =>
            {
                BreakProcess?.Invoke();
                Close();
            };
            Controls.AddRange(new Control[] { _break, progress, _message });

            _timer = new Timer { Interval = (int)BreakTimeout.TotalMilliseconds, Enabled = false };
            _timer.Tick += (s, e) =>
            {
                _timer.Stop();
                _break.Visible = true;
            };
            if (isTimeout)
            {
                Shown += (s, e) => _timer.Start();
            }

            Shown += (s, e) =>
            {
                lock (_sync)
                {
                    if (_closeRequested)
                    {
                        base.Close();
                    }
                }
            };
        }

        /// <summary>Raised when the user breaks the wait.</summary>
        public event Action BreakProcess;

        public void Run(IWin32Window owner, string message)
        {
            Run(owner, message, null, false);
        }

        /// <summary>
        /// Shows the window until it is closed. Given <paramref name="work"/>, runs it on a worker
        /// thread and closes the window when it ends; <paramref name="canBreak"/> shows the break
        /// button at once.
        /// </summary>
        public void Run(IWin32Window owner, string message, Action work, bool canBreak = false)
        {
            _message.Text = message;
            _break.Visible = canBreak;
            if (work != null)
            {
                Task.Run(work).ContinueWith(t => Close());
            }

            lock (_sync)
            {
                if (_closeRequested)
                {
                    return;
                }
            }

            ShowDialog(owner);
        }

        /// <summary>Ends the wait; may be called from any thread, before or during Run.</summary>
        public new void Close()
        {
            lock (_sync)
            {
                _closeRequested = true;
                if (IsHandleCreated)
                {
                    BeginInvoke(new Action(base.Close));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
