using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Evvetia.Extension
{
	/// <summary>
	/// Чтение встроенных ресурсов сборки.
	/// </summary>
	public static class EmbadedResuorces
	{
		/// <summary>
		/// Содержимое ресурса по полному имени или по окончанию имени (имя файла); null, если ресурса нет.
		/// </summary>
		public static byte[] Get(string resourceName, Assembly assembly)
		{
			if (string.IsNullOrEmpty(resourceName) || assembly == null)
			{
				return null;
			}

			var names = assembly.GetManifestResourceNames();
			var name = names.FirstOrDefault(n => string.Equals(n, resourceName, StringComparison.OrdinalIgnoreCase))
			           ?? names.FirstOrDefault(n => n.EndsWith("." + resourceName, StringComparison.OrdinalIgnoreCase));
			if (name == null)
			{
				return null;
			}

			using (var stream = assembly.GetManifestResourceStream(name))
			using (var ms = new MemoryStream())
			{
				stream.CopyTo(ms);
				return ms.ToArray();
			}
		}
	}
}
