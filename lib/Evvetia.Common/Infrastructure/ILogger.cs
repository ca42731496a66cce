using System;

namespace Evvetia.Common.Infrastructure
{
	/// <summary>
	/// Журнал приложения (файл лога).
	/// </summary>
	public interface ILogger
	{
		void Info(string message);
		void Info(string format, params object[] args);
		void Debug(string message);
		void Error(string message);
		void Error(Exception ex);
		/// <param name="expected">ожидаемая ошибка: пишется без стека вызовов</param>
		void Error(Exception ex, bool expected);
		void Error(string message, bool expected);
		void Error(string message, Exception ex);
		void LoggerState(object sender, string method);
		void LoggerState(string sender, string text, bool state);
		void LoggerState(object sender, string method, bool state, string description);
		/// <summary>Путь к текущему файлу лога (прежние файлы лога начинаются с того же имени).</summary>
		string GetLogPath();
	}
}
