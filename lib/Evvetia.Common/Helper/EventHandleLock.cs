/*
 * Wraps an AutoResetEvent and counts the threads waiting on it.
 */
using System;
using System.Threading;

namespace Evvetia.Common.Helper
{
	/// <summary>
	/// Ожидание события: каждый Set() отпускает одно ожидание WaitEvent (автосброс).
	/// </summary>
	public class EventHandleLock
	{
		private readonly AutoResetEvent _event = new AutoResetEvent(false);
		private int _waiting;

		/// <summary>Есть поток, ожидающий события.</summary>
		public bool IsLock => Volatile.Read(ref _waiting) > 0;

		public void Set()
		{
			// If no thread is waiting, the event stays signalled and the next wait returns at
			// once. Several Sets before a wait count as one.
			_event.Set();
		}

		public bool WaitEvent()
		{
			return Wait(Timeout.InfiniteTimeSpan);
		}

		public bool WaitEvent(TimeSpan timeout)
		{
			return Wait(timeout);
		}

		private bool Wait(TimeSpan timeout)
		{
			// The counter goes up before the wait and down in finally. So IsLock drops back even
			// on a timeout or an exception.
			Interlocked.Increment(ref _waiting);
			try
			{
				return _event.WaitOne(timeout);
			}
			finally
			{
				Interlocked.Decrement(ref _waiting);
			}
		}
	}
}
