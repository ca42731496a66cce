/*
 * Runs an action once or every period on a new background thread that callers can stop. Start
 * resets the break event, marks the work in progress and starts the thread; BreakProcess sets the
 * event, which ends the periodic waits, and aborts a one-shot thread unless it is the caller's
 * own.
 */
using System;
using System.Threading;

namespace Evvetia.Common.Services
{
	/// <summary>
	/// Фоновый поток для разовой или периодической работы, который можно прервать.
	/// </summary>
	public class WorkerProcessor
	{
		private readonly ManualResetEvent _break = new ManualResetEvent(false);
		private volatile bool _inProgress;
		private volatile bool _circle;
		private Thread _thread;

		public event Action OnComplete;

		public bool InProgress => _inProgress;

		public void RunProcess(Action action)
		{
			_circle = false;
			Start(() => action());
		}

		public void RunCircleProcess(WorkerCircleProcessorArg arg)
		{
			_circle = true;
			Start(() =>
			{
				// Without RunImmediately the first call waits a full period, and a break during
				// that wait ends the work with no call at all.
				if (!arg.RunImmediately && _break.WaitOne(arg.Period))
				{
					return;
				}

				do
				{
					arg.Action();
				}
				while (!_break.WaitOne(arg.Period));
			});
		}

		/// <summary>
		/// Прерывает работу: периодическая больше не повторяется, поток разовой прерывается (Thread.Abort).
		/// </summary>
		public void BreakProcess()
		{
			_break.Set();
			var thread = _thread;
			if (!_circle && _inProgress && thread != null && thread != Thread.CurrentThread)
			{
				thread.Abort();
			}
		}

		private void Start(Action body)
		{
			_break.Reset();
			_inProgress = true;
			_thread = new Thread(() =>
			{
				try
				{
					body();
				}
				catch (ThreadAbortException)
				{
					// An aborted run leaves through here, so OnComplete is not raised for it.
					return;
				}
				catch (Exception ex)
				{
					Entitis.Logger.Error(ex);
				}
				finally
				{
					_inProgress = false;
				}

				OnComplete?.Invoke();
			})
			{
				IsBackground = true
			};
			_thread.Start();
		}
	}
}
