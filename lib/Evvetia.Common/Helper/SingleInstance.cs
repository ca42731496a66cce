using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace Evvetia.Common.Helper
{
	/// <summary>
	/// Единственный запуск приложения: именованный мьютекс, занятый первой копией до её завершения.
	/// </summary>
	public static class SingleInstance
	{
		private static readonly object Sync = new object();
		private static Mutex _mutex;

		/// <summary>
		/// true — уже запущена другая копия приложения.
		/// </summary>
		/// <param name="secondRun">разрешён второй запуск: проверка не выполняется</param>
		/// <param name="isGlobal">одна копия на весь компьютер (для всех сеансов пользователей)</param>
		public static bool IsRunApplication(bool secondRun, bool isGlobal = false)
		{
			if (secondRun)
			{
				return false;
			}

			lock (Sync)
			{
				if (_mutex != null)
				{
					return false;
				}

				var name = (isGlobal ? @"Global\" : @"Local\") + ApplicationName();
				var mutex = new Mutex(false, name);
				bool owned;
				try
				{
					owned = mutex.WaitOne(0, false);
				}
				catch (AbandonedMutexException)
				{
					owned = true;
				}

				if (!owned)
				{
					mutex.Dispose();
					return true;
				}

				_mutex = mutex;
				return false;
			}
		}

		/// <summary>
		/// true — это единственная запущенная копия приложения.
		/// </summary>
		public static bool Run()
		{
			return !IsRunApplication(secondRun: false);
		}

		private static string ApplicationName()
		{
			var assembly = Assembly.GetEntryAssembly();
			return "Evvetia." + (assembly?.GetName().Name ?? Process.GetCurrentProcess().ProcessName);
		}
	}
}
