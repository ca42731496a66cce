using System;

namespace Evvetia.Serializer.SimpleDecrypt
{
	public static class SimpleDecryptExtensions
	{
		/// <summary>
		/// Reads an app setting that the product stores encrypted (RegionSources). The product's
		/// decoding is hidden and is not reproduced here, so such a setting cannot be read; the OGE
		/// station's region source does not use it.
		/// </summary>
		public static string DecryptAsUnicode(this string value)
		{
			throw new NotSupportedException("Зашифрованная настройка не может быть прочитана.");
		}
	}
}
