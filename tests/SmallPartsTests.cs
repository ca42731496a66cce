/*
 * Runs two small programs of the solution inside the test process. CollectionTest's Main runs with
 * console output captured, and the MiniTestRunner's bitmap resources are read through reflection.
 * The assembly attribute turns off parallel running for every test class in this assembly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

// The tests share one MariaDB server, one CUPS queue and the static Autofac container.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public class SmallPartsTests
	{
		[Fact]
		public void CollectionTestTimesEveryListKindToTheEnd()
		{
			var output = new StringWriter();
			var stdout = Console.Out;
			// Console output is captured and restored in finally, even if Main fails some other
			// way.
			Console.SetOut(output);
			try
			{
				// Main is a non-public static method, so it is found by reflection and given an
				// empty argument array.
				var main = typeof(CollectionTest.Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
				// Only that inner exception is swallowed; by then the timings have already been
				// written.
				try { main.Invoke(null, new object[] { new string[0] }); }
				catch (TargetInvocationException e) when (e.InnerException is InvalidOperationException) { } // Console.ReadKey with no console
			}
			finally { Console.SetOut(stdout); }

			var lines = output.ToString().Split('\n').Where(l => l.StartsWith("Elapsed ticks")).ToList();
			// Six timing lines in all, three of them for AList<double>.
			Assert.Equal(6, lines.Count);
			Assert.Equal(3, lines.Count(l => l.Contains("AList<System.Double>") && l.Contains("(Loyc)")));
		}

		[Fact]
		public void MiniTestRunnerResourcesAreAllBitmaps()
		{
			var images = typeof(MiniTestRunner.Properties.Resources)
				.GetProperties(BindingFlags.Static | BindingFlags.NonPublic)
				.Where(p => p.PropertyType == typeof(Bitmap))
				.Select(p => (Bitmap)p.GetValue(null))
				.ToList();
			Assert.Equal(21, images.Count);
			Assert.All(images, Assert.NotNull);
		}
	}
}
