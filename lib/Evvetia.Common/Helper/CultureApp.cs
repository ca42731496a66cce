/*
 * Fixes the application culture to ru-RU. This affects number and date formatting as well as the
 * UI text language.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Evvetia.Common.Helper
{
	/// <summary>
	/// Культура приложения (русская).
	/// </summary>
	public static class CultureApp
	{
		private const string CultureName = "ru-RU";

		public static IFormatProvider GetCulture()
		{
			return CultureInfo.GetCultureInfo(CultureName);
		}

		public static void SetCulture()
		{
			var culture = CultureInfo.GetCultureInfo(CultureName);
			// The defaults apply only to threads created later. So the calling thread, which
			// already exists, is set explicitly below.
			CultureInfo.DefaultThreadCurrentCulture = culture;
			CultureInfo.DefaultThreadCurrentUICulture = culture;
			Thread.CurrentThread.CurrentCulture = culture;
			Thread.CurrentThread.CurrentUICulture = culture;
		}
	}
}
