using System;
using System.Threading;
using System.Threading.Tasks;

namespace Evvetia.Common.Services
{
	/// <summary>
	/// Запуск работы в фоне. Исключение фоновой работы пишется в журнал и не роняет приложение.
	/// </summary>
	public static class TaskPool
	{
		/// <summary>Работа в пуле потоков.</summary>
		public static void WorkItem(Action action)
		{
			ThreadPool.QueueUserWorkItem(_ => Execute(action));
		}

		/// <summary>Работа в задаче (Task).</summary>
		public static void RunTask(Action action)
		{
			Task.Factory.StartNew(() => Execute(action), TaskCreationOptions.LongRunning);
		}

		private static void Execute(Action action)
		{
			try
			{
				action?.Invoke();
			}
			catch (Exception ex)
			{
				Entitis.Logger.Error(ex);
			}
		}
	}
}
