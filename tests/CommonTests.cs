/*
 * Checks that classes with the auto-registration marker resolve through both ServiceLocator and
 * AutofacBuilder.Get, and that DbContextWrapper logs a failing unit of work; Execute returns
 * default, while ExecuteResultAsync rethrows.
 */
using System;
using System.Data.Entity;
using System.Threading.Tasks;
using CommonServiceLocator;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Shares its collection name with ContainerControlsTests, so xUnit runs the two classes one
	/// after another.
	/// </summary>
	[Collection("Static configuration")]
	public class CommonTests
	{
		public interface IMarkedView { }
		/// <summary>
		/// The generic marker names IMarkedView, and the test resolves this class through that
		/// interface; MarkedService has the plain marker and is resolved by its own type.
		/// </summary>
		public class MarkedView : IMarkedView, IAutoRegystry<IMarkedView> { }
		public class MarkedService : IAutoRegystry { }

		// 007 registers marked classes with AutoRegistry; 006/007 resolve through ServiceLocator.
		[Fact]
		public void AutoRegisteredClassesResolveThroughServiceLocator()
		{
			// The scan is attached before Init, and the test relies on it taking effect when Init
			// builds the container.
			AutofacBuilder.OnInit += builder => builder.AutoRegistry(typeof(CommonTests).Assembly);
			AutofacBuilder.Init();

			Assert.IsType<MarkedView>(ServiceLocator.Current.GetInstance<IMarkedView>());
			Assert.IsType<MarkedService>(AutofacBuilder.Get<MarkedService>());
		}

		/// <summary>
		/// Keeps only the last exception passed to an Error overload that accepts one; every other
		/// call is ignored.
		/// </summary>
		private class RecordingLogger : ILogger
		{
			public Exception Logged;
			public void Info(string message) { }
			public void Info(string format, params object[] args) { }
			public void Debug(string message) { }
			public void Error(string message) { }
			public void Error(Exception ex) { Logged = ex; }
			public void Error(Exception ex, bool expected) { Logged = ex; }
			public void Error(string message, bool expected) { }
			public void Error(string message, Exception ex) { Logged = ex; }
			public void LoggerState(object sender, string method) { }
			public void LoggerState(string sender, string text, bool state) { }
			public void LoggerState(object sender, string method, bool state, string description) { }
			public string GetLogPath() => null;
		}

		public class NoDbContext : DbContext { }

		// A failed unit of work is logged; Execute returns default, ExecuteResultAsync rethrows.
		[Fact]
		public async Task FailedUnitOfWorkIsLoggedAndOnlyTheResultAsyncFormRethrows()
		{
			var logger = new RecordingLogger();
			var wrapper = new DbContextWrapper.DbContextWrapper<NoDbContext>(logger);
			var failure = new InvalidOperationException("сбой");

			// default(int) is 0, so a result of 0 means Execute logged the exception and did not
			// rethrow it.
			Assert.Equal(0, wrapper.Execute<int>(c => throw failure));
			Assert.Same(failure, logger.Logged);

			// Cleared so that the last assertion shows the async form logs on its own.
			logger.Logged = null;
			var thrown = await Assert.ThrowsAsync<InvalidOperationException>(() => wrapper.ExecuteResultAsync<int>(c => throw failure));
			Assert.Same(failure, thrown);
			Assert.Same(failure, logger.Logged);
		}
	}
}
