using System;
using System.Drawing;
using System.Reflection;
using MiniTestRunner.Properties;

namespace MiniTestRunner.Example
{
	// Loads every image of MiniTestRunner.Properties.Resources and prints its name and size.
	class Program
	{
		static void Main()
		{
			foreach (var property in typeof(Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic))
			{
				if (property.GetValue(null) is Bitmap bitmap)
					Console.WriteLine(property.Name + " " + bitmap.Width + "x" + bitmap.Height);
			}
			Console.WriteLine("Settings: " + Settings.Default.GetType().Name);
		}
	}
}
