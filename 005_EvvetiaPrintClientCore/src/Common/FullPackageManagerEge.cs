/*
 * Reads the KIM material sets out of a full package file for the EGE full package manager;
 * ReadKims overrides the base reader. It picks a read overload from the load status of the
 * decryption key. Every failure path ends with an empty sequence: a missing file is logged as
 * having no kims, and an exception is logged as an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Evvetia.Common;
using Evvetia.Common.Infrastructure;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Creator.FullPackages;
using Evvetia.Creator.Package;
using Evvetia.Entities.Packages;
using KeyLoadStatus = Evvetia.Crypto.Interfaces.KeyLoadStatus;
using System.Collections;
using Evvetia.Print.Client.Core.Core.KeyFullPackageValidators;

namespace Evvetia.Print.Client.Core.Common
{
	public class FullPackageManagerEge : FullPackageManagerBase, IFullPackageManager
	{
		private readonly ILogger _logger;
		private readonly IKeyFullPackageValidator _fullPackageValidator;

		/// <summary>
		/// The same logger and validator go to the base class and are also kept here.
		/// </summary>
		public FullPackageManagerEge(ILogger logger, IFullPackageCreator fullPackageCreator,
			IKeyFullPackageValidator fullPackageValidator, IApplicationMessage applicationMessage)
			: base(logger, fullPackageCreator, fullPackageValidator, applicationMessage)
		{
			_logger = logger;
			_fullPackageValidator = fullPackageValidator;
		}

		/// <summary>
		/// Возвращает список кимов из полного пакета
		/// </summary>
		/// <param name="filePath">Путь к полному пакету</param>
		protected override IEnumerable<Tuple<Guid, int, IEnumerable<PackageEvvetia>>> ReadKims(string filePath)
		{
			_logger.Info("Чтение кимов из " + filePath + ".");
			var packageKims = Enumerable.Empty<Tuple<Guid, int, IEnumerable<PackageEvvetia>>>();

			try
			{
				// An empty path or a file that does not exist skips reading and falls through to
				// the "no kims" log line.
				if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
				{
					// With status Sucess the two-argument read is used. With NotLoad an empty int
					// sequence is passed as well. Any other status leaves the result empty, but
					// the completion line is still logged.
					var keyLoadStatus = AppConfigContainer.IsKeyToDecryptEvvetiaLoad();
					var fPackageCreator = new PackageCreator();
					if (keyLoadStatus == KeyLoadStatus.Sucess)
					{
						packageKims = fPackageCreator.ReadEvvetiaPackageFromFullPackage(filePath,
							PackageType.AvalibleForPrinting);
					}
					else if (keyLoadStatus == KeyLoadStatus.NotLoad)
					{
						packageKims = fPackageCreator.ReadEvvetiaPackageFromFullPackage(filePath,
							PackageType.AvalibleForPrinting, Enumerable.Empty<int>());
					}

					_logger.Info("Чтение кимов из " + filePath + " завершено успешно.");
					return packageKims;
				}

				_logger.Info("Чтение кимов из " + filePath + " - Нет кимов.");
			}
			catch (Exception ex)
			{
				_logger.Error("Ошибка чтения кимов из " + filePath + ".", ex);
			}

			return packageKims;
		}
	}
}
