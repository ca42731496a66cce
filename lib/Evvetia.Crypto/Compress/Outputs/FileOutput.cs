using System.IO;
using Evvetia.Compress.Items;

namespace Evvetia.Compress.Outputs
{
	/// <summary>
	/// Writes the archive to a file, replacing an existing one.
	/// </summary>
	public class FileOutput : ICompressOutput
	{
		private readonly string _zipPath;

		public FileOutput(string zipPath)
		{
			_zipPath = zipPath;
		}

		public Stream Open()
		{
			return new FileStream(_zipPath, FileMode.Create, FileAccess.Write);
		}
	}
}
