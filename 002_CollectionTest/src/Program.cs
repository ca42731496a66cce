/*
 * Times the same insert-then-overwrite workload on System.Collections.Generic.List<double> and
 * Loyc's AList<double>, at three sizes. For each list, Main starts a Stopwatch, calls
 * RunRandomInsertTest three times and prints the elapsed ticks. Each run ends with Clear, so all
 * three runs start from an empty list. Both types are passed as IList<double>, so they get
 * identical work.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Loyc.Collections;

namespace CollectionTest
{
	class Program
	{
		// Some arbitrary values for insertion/indexing
		private static double[] testValues = { 111.11, 222.22, 333.33, 444.44, 555.55, 666.66, 777.77, 888.88, 999.99, -111.11 };
		/// <summary>
		/// Every entry lies in [0, 10), so multiplying it by factor gives an index below 10 *
		/// factor, which is the list's length when indexing starts.
		/// </summary>
		private static double[] testIndices = { 0.217, 8.941, 3.195, 7.872, 0.127, 5.287, 2.364, 9.453, 6.179, 4.235, 5.595, 0.752, 9.668, 8.118, 1.385, 2.429, 3.954, 7.152, 6.129, 5.497 };

		static void Main(string[] args)
		{
			List<double> ourList = new List<double>();
			Stopwatch stopwatch = Stopwatch.StartNew();

			stopwatch.Start();
			RunRandomInsertTest(ourList, 10000);
			RunRandomInsertTest(ourList, 10000);
			RunRandomInsertTest(ourList, 10000);
			stopwatch.Stop();
			// The printed count of 100000 is 10 * factor, the length each run reaches before
			// Clear.
			Console.WriteLine("Elapsed ticks for List<System.Double>  with list count " + 100000 + " (MSoft): " + stopwatch.ElapsedTicks);


			AList<double> theirList = new AList<double>();
			stopwatch = Stopwatch.StartNew();
			stopwatch.Start();
			RunRandomInsertTest(theirList, 10000);
			RunRandomInsertTest(theirList, 10000);
			RunRandomInsertTest(theirList, 10000);
			stopwatch.Stop();

			Console.WriteLine("Elapsed ticks for AList<System.Double> with list count " + 100000 + " (Loyc):  " + stopwatch.ElapsedTicks);
			Console.WriteLine("");

			ourList = new List<double>();
			stopwatch = Stopwatch.StartNew();
			stopwatch.Start();
			RunRandomInsertTest(ourList, 1000);
			RunRandomInsertTest(ourList, 1000);
			RunRandomInsertTest(ourList, 1000);
			stopwatch.Stop();
			Console.WriteLine("Elapsed ticks for List<System.Double>  with list count  " + 10000 + " (MSoft):   " + stopwatch.ElapsedTicks);

			theirList = new AList<double>();
			stopwatch = Stopwatch.StartNew();
			stopwatch.Start();
			RunRandomInsertTest(theirList, 1000);
			RunRandomInsertTest(theirList, 1000);
			RunRandomInsertTest(theirList, 1000);
			stopwatch.Stop();
			Console.WriteLine("Elapsed ticks for AList<System.Double> with list count  " + 10000 + " (Loyc):   " + stopwatch.ElapsedTicks);
			Console.WriteLine("");

			ourList = new List<double>();
			stopwatch = Stopwatch.StartNew();
			stopwatch.Start();
			RunRandomInsertTest(ourList, 100);
			RunRandomInsertTest(ourList, 100);
			RunRandomInsertTest(ourList, 100);
			stopwatch.Stop();
			Console.WriteLine("Elapsed ticks for List<System.Double>  with list count   " + 1000 + " (MSoft):     " + stopwatch.ElapsedTicks);

			theirList = new AList<double>();
			stopwatch = Stopwatch.StartNew();
			stopwatch.Start();
			RunRandomInsertTest(theirList, 100);
			RunRandomInsertTest(theirList, 100);
			RunRandomInsertTest(theirList, 100);
			stopwatch.Stop();
			Console.WriteLine("Elapsed ticks for AList<System.Double> with list count   " + 1000 + " (Loyc):     " + stopwatch.ElapsedTicks);
			Console.WriteLine("");
			Console.ReadKey();

			
		}


		private static void RunRandomInsertTest(IList<double> testList, int factor)
		{
			for (int i = 0; i < 10 * factor; i++)
			{
				// The first ten items are appended, and each later item is inserted at i/2, the
				// middle of the i items present. For example, i = 10 inserts at index 5, so every
				// insertion shifts about half the list.
				if (i < 10)
					testList.Add(testValues[i % 10]);
				else
					testList.Insert(i/2, testValues[i % 10]);
			}

			for (int i = 0; i < 10 * factor; i++)
			{
				// Cycles through the 20 fractional positions. With factor 1000, the entry 3.195
				// gives element 3195 of 10000. These are overwrites only, so the count stays at 10
				// * factor.
				testList[(int)(testIndices[(int)(i % 20)] * factor)] = testValues[(i + 5) % 10];
			}

			// Empties the list so the next call on the same list again starts from zero.
			testList.Clear();
		}

	}
}
