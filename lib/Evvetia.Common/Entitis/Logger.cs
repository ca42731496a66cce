/*
 * Routes every static log call to the current ILogger, which is one of two loggers. Before
 * AutofacBuilder.Init builds a container that registers ILogger, the calls go to TraceLogger.
 */
using System;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure;

namespace Evvetia.Common.Entitis
{
	/// <summary>
	/// Статический доступ к журналу приложения (ILogger из контейнера). Пока журнал не
	/// зарегистрирован, сообщения уходят в System.Diagnostics.Trace.
	/// </summary>
	public static class Logger
	{
		/// <summary>
		/// This is checked again on every call, and the logger is resolved anew each time. So
		/// output moves from Trace to the container logger as soon as Init finishes, and it needs
		/// no reset. IsRegistered is false while the container is null.
		/// </summary>
		private static ILogger Current => AutofacBuilder.IsRegistered<ILogger>() ? AutofacBuilder.Get<ILogger>() : TraceLogger.Instance;

		public static void Info(string message) => Current.Info(message);

		public static void Info(string format, params object[] args) => Current.Info(format, args);

		public static void Error(Exception ex) => Current.Error(ex);

		public static void Error(Exception ex, bool expected) => Current.Error(ex, expected);

		public static void Error(string message, bool expected) => Current.Error(message, expected);

		public static void LoggerState(object sender, string text) => Current.LoggerState(sender, text);

		public static void LoggerState(object sender, string method, bool state, string description) => Current.LoggerState(sender, method, state, description);
	}
}
