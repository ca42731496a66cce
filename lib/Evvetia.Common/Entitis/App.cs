using System;
using System.Threading;

namespace Evvetia.Common.Entitis
{
	public class App : IApp
	{
		private int _exited;

		public event Action OnExit;

		/// <summary>
		/// Извещает подписчиков о выходе из приложения (один раз).
		/// </summary>
		public void Exit()
		{
			if (Interlocked.Exchange(ref _exited, 1) == 0)
			{
				OnExit?.Invoke();
			}
		}
	}
}
