using System.IO;
using System.Linq;
using Evvetia.Extension;

namespace Files.Core
{
	/// <summary>
	/// Запись файлов (в том числе на съёмные носители) с проверкой записанного.
	/// </summary>
	public static class FileManager
	{
		public static void SaveFile(string path, byte[] data)
		{
			SaveFile(path, data, true);
		}

		/// <param name="verify">прочитать записанный файл и сравнить с данными</param>
		public static void SaveFile(string path, byte[] data, bool verify)
		{
			SaveFile(path, data, true, verify, true);
		}

		/// <param name="overwrite">заменить существующий файл (иначе IOException)</param>
		/// <param name="verify">прочитать записанный файл и сравнить с данными</param>
		/// <param name="createDirectory">создать недостающую папку</param>
		public static SaveFileResult SaveFile(string path, byte[] data, bool overwrite, bool verify, bool createDirectory)
		{
			// The callers write paths the Windows way (PPE_Export_OGE\Audio): each backslash is a folder.
			path = path.Replace('\\', Path.DirectorySeparatorChar);
			var directory = Path.GetDirectoryName(Path.GetFullPath(path));
			if (createDirectory && !string.IsNullOrEmpty(directory))
			{
				Directory.CreateDirectory(directory);
			}

			using (var fs = new FileStream(path, overwrite ? FileMode.Create : FileMode.CreateNew, FileAccess.Write))
			{
				fs.Write(data, 0, data.Length);
				fs.Flush(true);
			}

			var md5 = data.GetMd5Hash();
			if (verify && File.ReadAllBytes(path).GetMd5Hash() != md5)
			{
				throw new IOException($"Файл {path} записан с ошибкой.");
			}

			return new SaveFileResult(path, md5);
		}

		/// <summary>
		/// Копирует файл <paramref name="sourcePath"/> в <paramref name="destPath"/>.
		/// </summary>
		public static SaveFileResult SaveFile(string destPath, string sourcePath, bool overwrite, bool verify, bool createDirectory)
		{
			return SaveFile(destPath, File.ReadAllBytes(sourcePath), overwrite, verify, createDirectory);
		}
	}

	public class SaveFileResult
	{
		public SaveFileResult(string filePath, string md5Hash)
		{
			FilePath = filePath;
			Md5Hash = md5Hash;
		}

		public string FilePath { get; }

		/// <summary>MD5 записанных данных (32 шестнадцатеричные цифры).</summary>
		public string Md5Hash { get; }
	}
}
