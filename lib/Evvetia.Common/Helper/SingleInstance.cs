using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;

namespace Evvetia.Common.Helper
{
	/// <summary>
	/// Единственный запуск приложения: файл, заблокированный первой копией до её завершения.
	/// </summary>
	public static class SingleInstance
	{
		private static readonly object Sync = new object();
		private static FileStream _lock;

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
				if (_lock != null)
				{
					return false;
				}

				// Заблокированный файл, а не именованный мьютекс: в Mono такой мьютекс виден только своему процессу.
				var folder = Environment.GetFolderPath(isGlobal ? Environment.SpecialFolder.CommonApplicationData : Environment.SpecialFolder.LocalApplicationData);
				Directory.CreateDirectory(folder);
				var file = new FileStream(Path.Combine(folder, ApplicationName() + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
				try
				{
					file.Lock(0, 1);
				}
				catch (IOException)
				{
					file.Dispose();
					return true;
				}

				_lock = file;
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
