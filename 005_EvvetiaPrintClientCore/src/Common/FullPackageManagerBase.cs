using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evvetia.Common.Infrastructure;
using Evvetia.Creator.FullPackages;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Entities.Packages;
using Evvetia.Print.Client.Core.Core.KeyFullPackageValidators;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Datasource.Data;

namespace Evvetia.Print.Client.Core.Common
{
	/// <summary>
	/// Full packages (internet packages) are kept in the package folder under the file name the
	/// exam's FullPackage record holds; the variants are read by the exam type's <see cref="ReadKims"/>.
	/// </summary>
	public abstract class FullPackageManagerBase
	{
		private readonly ILogger _logger;
		private readonly IFullPackageCreator _fullPackageCreator;
		private readonly IKeyFullPackageValidator _fullPackageValidator;
		private readonly IApplicationMessage _applicationMessage;

		protected FullPackageManagerBase(ILogger logger, IFullPackageCreator fullPackageCreator,
			IKeyFullPackageValidator fullPackageValidator, IApplicationMessage applicationMessage)
		{
			_logger = logger;
			_fullPackageCreator = fullPackageCreator;
			_fullPackageValidator = fullPackageValidator;
			_applicationMessage = applicationMessage;
		}

		public string FullPackageFolder => PackageManager.PackageFolder;

		public string TempFullPackageFolder => PackageManager.TempPackageFolder;

		protected abstract IEnumerable<Tuple<Guid, int, IEnumerable<PackageEvvetia>>> ReadKims(string filePath);

		/// <summary>Removes every full package file and record.</summary>
		public void RemoveAllFullPackages()
		{
			if (Directory.Exists(FullPackageFolder))
			{
				foreach (var file in Directory.GetFiles(FullPackageFolder).Where(CheckFullPackage))
				{
					File.Delete(file);
				}
			}

			Events.RemoveAllFullPackages();
			_applicationMessage.OnFullPackageChange(null);
		}

		public bool CheckFullPackage(string fullpackagePath)
		{
			return _fullPackageCreator.ReadFullPackageMetadata(fullpackagePath) != null;
		}

		/// <summary>Path of the exam's full package; null when none is loaded.</summary>
		public string GetFullPackage(ExamInfo exam)
		{
			var fileName = exam == null ? null : Events.GetFullPackage(exam)?.FullPackageFileName;
			return string.IsNullOrEmpty(fileName) ? null : Path.Combine(FullPackageFolder, fileName);
		}

		public void RemovePackage(ExamInfo exam, bool removePackInfo)
		{
			var path = GetFullPackage(exam);
			if (path != null && File.Exists(path))
			{
				File.Delete(path);
				_logger.Info($"Удален интернет-пакет {path}");
			}

			if (removePackInfo)
			{
				Events.RemoveFullPackage(exam);
				_applicationMessage.OnFullPackageChange(null);
			}
		}

		public IEnumerable<Tuple<Guid, int, IEnumerable<PackageEvvetia>>> GetEvvetiaFullPackage(ExamInfo exam)
		{
			return ReadKims(GetFullPackage(exam));
		}

		/// <summary>The listening part needs no variant key: every package of the full package is read.</summary>
		public IEnumerable<Tuple<Guid, int, IEnumerable<PackageEvvetia>>> GetListeningFullPackage(ExamInfo exam)
		{
			var path = GetFullPackage(exam);
			return path == null || !File.Exists(path)
				? Enumerable.Empty<Tuple<Guid, int, IEnumerable<PackageEvvetia>>>()
				: _fullPackageCreator.ReadEvvetiaPackageFromFullPackage(path, PackageType.AvalibleForPrinting);
		}

		public void CreateEmptyTempFolder()
		{
			PackageManager.CreateEmptyTempFolder();
		}

		public void RemoveTemp()
		{
			if (Directory.Exists(TempFullPackageFolder))
			{
				Directory.Delete(TempFullPackageFolder, true);
			}
		}

		/// <summary>The keys of the loaded key file for the exam's subject; null when no key file is loaded.</summary>
		public KeyExchange[] GetKeys()
		{
			var metadata = AppConfigContainer.GetContainerMetadata();
			var exam = Events.GetExamInfo();
			if (metadata?.KeyExchanges == null || exam == null)
			{
				return null;
			}

			return _fullPackageValidator.GetKeyForStation(metadata.KeyExchanges, exam.SubjectCode, null).ToArray();
		}

		/// <summary>
		/// Unless ignoreHash, a package whose data differs from the one recorded for the current exam
		/// gives null.
		/// </summary>
		public FullPackageMetadata ReadFullPackageMetadata(string pathToSave, bool ignoreHash)
		{
			var metadata = _fullPackageCreator.ReadFullPackageMetadata(pathToSave);
			if (metadata == null || ignoreHash)
			{
				return metadata;
			}

			var exam = Events.GetExamInfo();
			var stored = exam == null ? null : Events.GetFullPackage(exam);
			return stored?.DataMd5Hash == null || stored.DataMd5Hash == metadata.Md5Hash ? metadata : null;
		}
	}
}
