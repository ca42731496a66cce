using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evvetia.Compress.Items;

namespace Evvetia.Compress.Sources
{
	/// <summary>
	/// Files of several sources.
	/// </summary>
	public class MultiSourceInput : ICompressSource
	{
		private readonly ICompressSource[] _sources;

		public MultiSourceInput(params ICompressSource[] sources)
		{
			_sources = sources;
		}

		public IEnumerable<CompressItem> GetItems()
		{
			return _sources.SelectMany(s => s.GetItems());
		}
	}

	/// <summary>
	/// Files given as full file name → folder inside the archive.
	/// </summary>
	public class DictionarySourceFileInput : ICompressSource
	{
		private readonly Dictionary<string, string> _files;

		public DictionarySourceFileInput(Dictionary<string, string> files)
		{
			_files = files;
		}

		public IEnumerable<CompressItem> GetItems()
		{
			return (_files ?? new Dictionary<string, string>())
				.Select(f => new CompressItem(f.Key, Path.Combine(f.Value, Path.GetFileName(f.Key))));
		}
	}

	/// <summary>
	/// All files of directories, given as directory → folder inside the archive; null gives none.
	/// </summary>
	public class FullDirectorySourceInput : ICompressSource
	{
		private readonly Dictionary<string, string> _directories;

		public FullDirectorySourceInput(Dictionary<string, string> directories)
		{
			_directories = directories;
		}

		public IEnumerable<CompressItem> GetItems()
		{
			return (_directories ?? new Dictionary<string, string>())
				.SelectMany(d => Directory.GetFiles(d.Key, "*", SearchOption.AllDirectories)
					.Select(f => new CompressItem(f, Path.Combine(d.Value, f.Substring(d.Key.Length).TrimStart('\\', '/')))));
		}
	}
}
