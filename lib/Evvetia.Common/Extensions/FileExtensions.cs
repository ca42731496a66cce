using System.IO;

namespace Evvetia.Common.Extensions
{
	public static class FileExtensions
	{
		/// <summary>
		/// Корень диска по букве: «D», «D:» → «D:\»; диск-папка («/media/cdrom0») остаётся своим путём.
		/// </summary>
		public static string ToDriveName(this string letter)
		{
			var name = letter.TrimEnd('\\', '/');
			if (!name.EndsWith(":") && !Path.IsPathRooted(name))
			{
				name += ":";
			}
			return name + Path.DirectorySeparatorChar;
		}

		/// <summary>
		/// Все байты потока с текущей позиции.
		/// </summary>
		/// <param name="leaveOpen">false — поток закрывается после чтения</param>
		public static byte[] ReadFully(this Stream stream, bool leaveOpen)
		{
			try
			{
				using (var ms = new MemoryStream())
				{
					stream.CopyTo(ms);
					return ms.ToArray();
				}
			}
			finally
			{
				if (!leaveOpen)
				{
					stream.Dispose();
				}
			}
		}
	}
}
