/*
 * Appends one line per call to a log file: the time to milliseconds, the level, the managed thread
 * id and the message. A single static lock serializes writes across all instances and threads of
 * the process. Before each append, a file last written on an earlier day is renamed with that
 * day's yyyyMMdd suffix, unless a file with that name already exists. IO and access errors during
 * writing are swallowed, so a failed write loses the line without throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Evvetia.Common.Infrastructure;

namespace Logger.Logger
{
	/// <summary>
	/// Журнал в файл Logs\&lt;имя процесса&gt;.log рядом с программой. Файл прошлого дня
	/// переименовывается в &lt;имя&gt;.log.ггггММдд при первой записи нового дня.
	/// </summary>
	public class Logger : ILogger
	{
		/// <summary>
		/// Static, so writers of every Logger instance share it, even instances writing to
		/// different paths.
		/// </summary>
		private static readonly object Sync = new object();
		private readonly string _logPath;

		public Logger()
			: this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", GetProcessName() + ".log"))
		{
		}

		/// <summary>
		/// Lets a subclass choose another file; its directory is created on each write, not here.
		/// </summary>
		protected Logger(string logPath)
		{
			_logPath = logPath;
		}

		public string GetLogPath()
		{
			return _logPath;
		}

		public void Info(string message)
		{
			Write("INFO", message);
		}

		public void Info(string format, params object[] args)
		{
			Write("INFO", string.Format(format, args));
		}

		public void Debug(string message)
		{
			Write("DEBUG", message);
		}

		public void Debug(string format, params object[] args)
		{
			Write("DEBUG", string.Format(format, args));
		}

		public void Debug(object value)
		{
			Write("DEBUG", value?.ToString());
		}

		public void Debug(Exception ex)
		{
			Write("DEBUG", ex?.ToString());
		}

		public void Error(string message)
		{
			Write("ERROR", message);
		}

		public void Error(Exception ex)
		{
			Error(ex, false);
		}

		public void Error(Exception ex, bool expected)
		{
			// An expected error logs only the type name and message, without the stack trace; a
			// null ex logs just ": ".
			Write("ERROR", expected ? $"{ex?.GetType().Name}: {ex?.Message}" : ex?.ToString());
		}

		public void Error(string message, bool expected)
		{
			// An expected message is logged at WARN instead of ERROR.
			Write(expected ? "WARN" : "ERROR", message);
		}

		public void Error(string message, Exception ex)
		{
			Write("ERROR", $"{message}{Environment.NewLine}{ex}");
		}

		public void LoggerState(object sender, string method)
		{
			Write("STATE", $"{SenderName(sender)}.{method}");
		}

		public void LoggerState(string sender, string text, bool state)
		{
			Write("STATE", $"{sender}: {text} [{(state ? "OK" : "FAIL")}]");
		}

		public void LoggerState(object sender, string method, bool state, string description)
		{
			Write("STATE", $"{SenderName(sender)}.{method} [{(state ? "OK" : "FAIL")}] {description}");
		}

		private static string SenderName(object sender)
		{
			// A string sender is logged as itself, any other object by its type name, and null as
			// "null".
			return sender as string ?? sender?.GetType().Name ?? "null";
		}

		private static string GetProcessName()
		{
			try
			{
				return Process.GetCurrentProcess().ProcessName;
			}
			catch (Exception)
			{
				return "application";
			}
		}

		private void Write(string level, string message)
		{
			// The time is taken before the lock is acquired, so under contention lines can land
			// slightly out of time order.
			var now = DateTime.Now;
			var line = $"{now:yyyy-MM-dd HH:mm:ss.fff} [{level}] [{System.Threading.Thread.CurrentThread.ManagedThreadId}] {message}{Environment.NewLine}";
			lock (Sync)
			{
				try
				{
					Directory.CreateDirectory(Path.GetDirectoryName(_logPath));
					var info = new FileInfo(_logPath);
					// If the name with the earlier day's suffix is already taken, the file is not
					// moved, and the new line is appended to the current file.
					if (info.Exists && info.LastWriteTime.Date < now.Date)
					{
						var old = $"{_logPath}.{info.LastWriteTime:yyyyMMdd}";
						if (!File.Exists(old))
						{
							info.MoveTo(old);
						}
					}
					File.AppendAllText(_logPath, line, Encoding.UTF8);
				}
				catch (IOException)
				{
					// журнал не должен останавливать работу приложения
				}
				catch (UnauthorizedAccessException)
				{
				}
			}
		}
	}
}
