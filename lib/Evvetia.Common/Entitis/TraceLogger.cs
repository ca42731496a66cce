/*
 * Implements ILogger with System.Diagnostics.Trace alone. Logger uses it as the fallback before
 * the container exists.
 */
using System;
using System.Diagnostics;
using Evvetia.Common.Infrastructure;

namespace Evvetia.Common.Entitis
{
	/// <summary>
	/// Журнал в System.Diagnostics.Trace до регистрации ILogger в контейнере.
	/// </summary>
	internal sealed class TraceLogger : ILogger
	{
		/// <summary>
		/// A single shared instance; the class has no state.
		/// </summary>
		public static readonly TraceLogger Instance = new TraceLogger();

		public void Info(string message) => Trace.TraceInformation(message);
		public void Info(string format, params object[] args) => Trace.TraceInformation(format, args);
		public void Debug(string message) => Trace.WriteLine(message);
		public void Error(string message) => Trace.TraceError(message);
		public void Error(Exception ex) => Trace.TraceError(ex?.ToString());
		/// <summary>
		/// An expected error logs only its message. An unexpected one logs ToString, which carries
		/// the exception type and stack trace. A null exception logs null rather than throwing.
		/// </summary>
		public void Error(Exception ex, bool expected) => Trace.TraceError(expected ? ex?.Message : ex?.ToString());
		/// <summary>
		/// The expected flag makes no difference here; the message is written as given.
		/// </summary>
		public void Error(string message, bool expected) => Trace.TraceError(message);
		public void Error(string message, Exception ex) => Trace.TraceError($"{message}{Environment.NewLine}{ex}");
		public void LoggerState(object sender, string method) => Trace.WriteLine($"{sender}.{method}");
		public void LoggerState(string sender, string text, bool state) => Trace.WriteLine($"{sender}: {text} [{state}]");
		public void LoggerState(object sender, string method, bool state, string description) => Trace.WriteLine($"{sender}.{method} [{state}] {description}");
		/// <summary>
		/// Trace has no log file of its own, so callers get null and no path.
		/// </summary>
		public string GetLogPath() => null;
	}
}
