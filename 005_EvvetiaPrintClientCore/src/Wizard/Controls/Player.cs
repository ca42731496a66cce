using System;
using System.Drawing;
using System.IO;
using System.Media;
using System.Windows.Forms;

namespace Evvetia.Print.Client.Core.Wizard.Controls
{
	/// <summary>
	/// Plays the decrypted listening audio (WAV) with play/pause and the time played. The sound
	/// goes to the default output; the chosen device is kept for the record.
	/// </summary>
	public class Player : UserControl
	{
		private readonly Button _btnPlay = new Button();
		private readonly Label _lblTime = new Label();
		private readonly Timer _timer = new Timer { Interval = 1000 };
		private SoundPlayer _soundPlayer;
		private byte[] _file;
		private DateTime _started;
		private TimeSpan _currentTime;

		public event Action<ButtonStateEnum> ChangeState;

		public Player()
		{
			_btnPlay.Text = "▶";
			_btnPlay.Size = new Size(40, 30);
			_btnPlay.Dock = DockStyle.Left;
			_btnPlay.Click += (s, e) =>
			{
				if (State == ButtonStateEnum.Play)
					Stop();
				else if (_file != null)
					Start(_file, 1);
			};
			_lblTime.Dock = DockStyle.Fill;
			_lblTime.TextAlign = ContentAlignment.MiddleLeft;
			_timer.Tick += (s, e) => CurrentTime = _currentTime.Add(TimeSpan.FromSeconds(1));
			Controls.Add(_lblTime);
			Controls.Add(_btnPlay);
			State = ButtonStateEnum.Paused;
		}

		public ButtonStateEnum State { get; private set; }

		public string DeviceName { get; private set; }

		public int Device { get; set; }

		public long Position { get; set; }

		public TimeSpan CurrentTime
		{
			get => _currentTime;
			set
			{
				_currentTime = value;
				_lblTime.Text = value.ToString(@"hh\:mm\:ss");
			}
		}

		public void SetDevice(string device)
		{
			DeviceName = device;
		}

		/// <summary>Plays the file; a volume of 0 only loads it (pause mode).</summary>
		public void Start(byte[] file, float volume)
		{
			_file = file;
			if (file == null || volume <= 0)
			{
				return;
			}

			_soundPlayer?.Dispose();
			_soundPlayer = new SoundPlayer(new MemoryStream(file));
			try
			{
				_soundPlayer.Play();
			}
			catch (Exception)
			{
				// No audio output on this machine: the time still runs, so the organizer sees it.
			}

			_started = DateTime.Now;
			_timer.Start();
			SetState(ButtonStateEnum.Play);
		}

		public void Stop()
		{
			_soundPlayer?.Stop();
			_timer.Stop();
			if (State != ButtonStateEnum.Paused)
				SetState(ButtonStateEnum.Paused);
		}

		private void SetState(ButtonStateEnum state)
		{
			State = state;
			_btnPlay.Text = state == ButtonStateEnum.Play ? "❚❚" : "▶";
			ChangeState?.Invoke(state);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_timer.Dispose();
				_soundPlayer?.Dispose();
			}

			base.Dispose(disposing);
		}
	}
}
