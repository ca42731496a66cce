/*
 * Reads the OGE exam variants from a full package file for the base manager's
 * GetEvvetiaFullPackage. The path is checked first, the key status from AppConfigContainer picks
 * which reader overload runs, and any exception is logged rather than thrown, so callers get an
 * empty sequence on a missing file or a failed read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evvetia.Common.Infrastructure;
using Evvetia.Creator.FullPackages;
using Evvetia.Creator.Package;
using Evvetia.Entities.Packages;
using Evvetia.Print.Client.Core.Core.KeyFullPackageValidators;
using KeyLoadStatus = Evvetia.Crypto.Interfaces.KeyLoadStatus;

namespace Evvetia.Print.Client.Core.Common
{
	/// <summary>
	/// Full package manager of the OGE: the variants are read with a key file or a password key.
	/// </summary>
	public class FullPackageManagerOge : FullPackageManagerBase, IFullPackageManager
	{
		/// <summary>
		/// Kept here as well because the base class holds its logger in a private field this class
		/// cannot reach.
		/// </summary>
		private readonly ILogger _logger;

		public FullPackageManagerOge(ILogger logger, IFullPackageCreator fullPackageCreator,
			IKeyFullPackageValidator fullPackageValidator, IApplicationMessage applicationMessage)
			: base(logger, fullPackageCreator, fullPackageValidator, applicationMessage)
		{
			_logger = logger;
		}

		/// <summary>
		/// Без загруженного ключа кимы не читаются: an empty sequence, never null.
		/// </summary>
		protected override IEnumerable<Tuple<Guid, int, IEnumerable<PackageEvvetia>>> ReadKims(string filePath)
		{
			var packageKims = Enumerable.Empty<Tuple<Guid, int, IEnumerable<PackageEvvetia>>>();
			// Any failure falls to the catch, which logs it; packageKims then still holds the
			// empty sequence it started with.
			try
			{
				if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
				{
					_logger.Info("Чтение кимов из " + filePath + ".");
					var keyLoadStatus = AppConfigContainer.IsKeyToDecryptEvvetiaLoad();
					var creator = new PackageCreator();
					packageKims = keyLoadStatus == KeyLoadStatus.NotLoad
						? creator.ReadEvvetiaPackageFromFullPackage(filePath, PackageType.AvalibleForPrinting, Enumerable.Empty<int>())
						: creator.ReadEvvetiaPackageFromFullPackage(filePath, PackageType.AvalibleForPrinting);
				}
			}
			catch (Exception ex)
			{
				_logger.Error("Ошибка чтения кимов из " + filePath + ".", ex);
			}

			return packageKims;
		}
	}
}
