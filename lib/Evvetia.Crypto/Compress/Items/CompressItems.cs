using System.Collections.Generic;
using System.IO;

namespace Evvetia.Compress.Items
{
	/// <summary>
	/// A file to put into an archive under <see cref="EntryName"/>.
	/// </summary>
	public class CompressItem
	{
		public CompressItem(string fileName, string entryName)
		{
			FileName = fileName;
			EntryName = entryName;
		}

		public string FileName { get; }

		public string EntryName { get; }
	}

	/// <summary>
	/// Files to archive.
	/// </summary>
	public interface ICompressSource
	{
		IEnumerable<CompressItem> GetItems();
	}

	/// <summary>
	/// Where an archive is written.
	/// </summary>
	public interface ICompressOutput
	{
		Stream Open();
	}
}
