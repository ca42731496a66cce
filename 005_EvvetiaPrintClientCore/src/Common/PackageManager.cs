/*
 * Static helpers that find, read and delete package files in a Packs folder under the configured
 * AppPath, matching files to an exam by file name. Folder paths are rebuilt on every access. The
 * removal methods swallow errors and also delete the temp subfolder recursively. Reading resolves
 * IPackageCreator through ServiceLocator.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.IO;
using CommonServiceLocator;
using Evvetia.Creator.Package;
using Evvetia.Entities.Packages;
using Evvetia.Print.Datasource.Data;
using Evvetia.Serializer.Serializer;

namespace Evvetia.Print.Client.Core.Common
{
	public class PackageManager
	{
		#region Имена папок

		/// <summary>
		/// Every access calls GetAppFolder, which creates the app folder if it is missing.
		/// </summary>
		public static String PackageFolder { get { return Path.Combine(GetAppFolder(), "Packs"); } }
		
		public static String TempPackageFolder { get { return Path.Combine(PackageFolder, "temp"); } }

		#endregion

		#region Методы для работы с обычными пакетами

		private static string GetAppFolder()
		{
			// AppPath may contain %VAR% environment references, which are expanded before the
			// folder is checked and created.
			var di = new DirectoryInfo(Environment.ExpandEnvironmentVariables(ConfigurationManager.AppSettings["AppPath"]));

			if (!di.Exists)
			{
				di.Create();
			}

			return di.FullName;
		}

		private static IBSerializer Serialiser { get { return ServiceLocator.Current.GetInstance<IBSerializer>(); } }

		/// <summary>
		/// Удаление пакетов по экзамену
		/// </summary>
		public static void RemoveByExam(ExamInfo exam, string[] exceptPath = null)
		{
			try
			{
				// GetPacks returns full paths from Directory.GetFiles, and Except compares whole
				// strings. So exceptPath entries only match when written in the same full-path
				// form, e.g. "C:\app\Packs\a.pack", not "a.pack".
				var pathes = GetPacks(exam);
				if (exceptPath != null)
				{
					pathes = pathes.Except(exceptPath);
				}
				if (pathes.Any())
				{
					foreach (var path in pathes)
					{
						RemovePack(path);
					}
				}
				// The temp folder is deleted even when no packs matched the exam.
				if (Directory.Exists(TempPackageFolder))
				{
					Directory.Delete(TempPackageFolder, true);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Удаляет пакет по пути
		/// </summary>
		private static void RemovePack(string packPath)
		{
			try
			{
				if (File.Exists(packPath))
					File.Delete(packPath);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Удаляет пакет по имени пакета
		/// </summary>
		/// <returns>Удаленный путь</returns>
		public static string RemoveByPackage(Package pack)
		{
			// pack is dereferenced outside the try, so a null pack throws. The path is returned
			// even when no file existed there.
			var path = Path.Combine(PackageFolder, pack.PackageFileName);
			try
			{
				RemovePack(path);
				if (Directory.Exists(TempPackageFolder))
				{
					Directory.Delete(TempPackageFolder, true);
				}
			}
			catch (Exception)
			{
			}
			return path;
		}

		/// <summary>
		/// Поиск путей к пакетам в загруженной информации об экзаменах
		/// </summary>
		public static IEnumerable<string> GetPacks(ExamInfo exam)
		{
			// Returns an empty list when exam is null, has no packages, or the Packs folder is
			// absent. A file matches when its bare name equals a PackageFileName, compared
			// case-sensitively.
			if (exam != null && exam.Packages != null && exam.Packages.Any() && Directory.Exists(PackageFolder))
			{
				var packs = Directory.GetFiles(PackageFolder);
				if (packs.Any())
				{
					return packs.Where(p => exam.Packages.Any(x => x.PackageFileName == Path.GetFileName(p))).ToList();
				}
			}

			return new List<string>();
		}

		/// <summary>
		/// создание временнной папки для пакетов
		/// </summary>
		public static void CreateEmptyTempFolder()
		{
			// An existing folder is emptied of files only; subfolders and files that cannot be
			// deleted stay.
			if (!Directory.Exists(TempPackageFolder))
			{
				Directory.CreateDirectory(TempPackageFolder);
			}
			else
			{
				foreach (var p in Directory.GetFiles(TempPackageFolder))
				{
					try
					{
						File.Delete(p);
					}
					catch (Exception)
					{
					}
				}
			}
		}

		public static IEnumerable<PackageEvvetia> GetEvvetiaPackage(ExamInfo exam)
		{
			// ToArray reads every matching pack now, so an open or read error from ReadKims
			// surfaces in this call.
			return GetPacks(exam).SelectMany(y => ReadKims(y)).ToArray();
		}
		#endregion

		#region Методы для работы с пакетами после загрузки

		/// <summary>
		/// получение загруженного пакета
		/// </summary>
		public static Package GetCurrentPack(ExamInfo exam)
		{
			// Unlike GetPacks, exam is not null-checked. The result is the first package, in
			// exam.Packages order, whose file is present.
			if (exam.Packages != null && exam.Packages.Any() && Directory.Exists(PackageFolder))
			{
				var packFiles = Directory.GetFiles(PackageFolder);

				if (packFiles.Any())
				{
					return exam.Packages.FirstOrDefault(p => packFiles.Any(x => Path.GetFileName(x) == p.PackageFileName));
				}
			}

			return null;
		}

		/// <summary>
		/// проверка пакета на наличие секурити
		/// </summary>
		public static bool CheckPackage(string packPath)
		{
			PackageMetadata metadata = null;

			// The stream is closed before RemovePack runs, so this process's own handle does not
			// block the delete. A missing file throws from the FileStream constructor.
			using (var fPack = new FileStream(packPath, FileMode.Open, FileAccess.Read))
			{
				metadata = new PackageCreator().ReadMetadataPackage(fPack, false);
			}

			// A pack whose metadata cannot be read is deleted and reported as false.
			if (metadata == null)
			{
				RemovePack(packPath);
			}

			return metadata != null;
		}

		#endregion

		#region Работа с ким
		private static IEnumerable<PackageEvvetia> ReadKims(string filePath)
		{
			var kims = new List<PackageEvvetia>();

			// File and reader exceptions are not caught here and propagate to GetEvvetiaPackage.
			using (var fPack = new FileStream(filePath, FileMode.Open, FileAccess.Read))
			{
				var creator = ServiceLocator.Current.GetInstance<IPackageCreator>();
				var metadata = creator.ReadEvvetiaPackage(fPack);
				kims.AddRange(metadata.PackageEvvetia);
			}

			return kims;
		}
		#endregion
	}
}
