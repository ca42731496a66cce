using System.IO;
using Evvetia.Compress.Items;
using ICSharpCode.SharpZipLib.Zip;

namespace Evvetia.Compress
{
	public class CompressArgument
	{
		public ICompressOutput Output { get; set; }

		public ICompressSource InputSource { get; set; }

		/// <summary>
		/// Zip password; null or empty gives an archive without one.
		/// </summary>
		public string Password { get; set; }
	}

	public static class CompressFiles
	{
		/// <summary>
		/// Writes the source's files into a zip archive (with a password, when one is given).
		/// </summary>
		public static void ZipCompress(CompressArgument argument)
		{
			using (var zip = new ZipOutputStream(argument.Output.Open()))
			{
				zip.Password = string.IsNullOrEmpty(argument.Password) ? null : argument.Password;
				foreach (var item in argument.InputSource.GetItems())
				{
					zip.PutNextEntry(new ZipEntry(ZipEntry.CleanName(item.EntryName)) { DateTime = File.GetLastWriteTime(item.FileName) });
					// Log files may still be open for writing by the logger.
					using (var file = new FileStream(item.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					{
						file.CopyTo(zip);
					}

					zip.CloseEntry();
				}
			}
		}
	}
}
