using System.Reflection;

namespace Evvetia.Common.Helper
{
	/// <summary>
	/// Версия сборки приложения в разных записях.
	/// </summary>
	public static class VersionHelper
	{
		/// <summary>Для имени базы данных: «Major_Minor».</summary>
		public static string ApplicationVersionForDB(Assembly assembly)
		{
			var version = assembly.GetName().Version;
			return $"{version.Major}_{version.Minor}";
		}

		/// <summary>«Major.Minor.Build».</summary>
		public static string ApplicationVersion(Assembly assembly)
		{
			return assembly.GetName().Version.ToString(3);
		}

		/// <summary>Полная версия «Major.Minor.Build.Revision».</summary>
		public static string ApplicationVersionFull(Assembly assembly)
		{
			return assembly.GetName().Version.ToString();
		}
	}
}
