using System;
using System.Collections.Generic;
using Evvetia.Entities.Packages;
using Evvetia.Print.Datasource.Data;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;

namespace Evvetia.Print.Client.Core.Common
{
	/// <summary>
	/// Locates, validates, reads and removes full packages. GetEvvetiaFullPackage yields tuples of an
	/// id, a number and the material sets.
	/// </summary>
	public interface IFullPackageManager
	{
		void RemoveAllFullPackages();

		string FullPackageFolder { get; }

		string TempFullPackageFolder { get; }

		bool CheckFullPackage(string fullpackagePath);

		string GetFullPackage(ExamInfo exam);

		void RemovePackage(ExamInfo exam, bool removePackInfo);

		IEnumerable<Tuple<Guid, int, IEnumerable<PackageEvvetia>>> GetEvvetiaFullPackage(ExamInfo exam);

		void CreateEmptyTempFolder();

		KeyExchange[] GetKeys();

		IEnumerable<Tuple<Guid, int, IEnumerable<PackageEvvetia>>> GetListeningFullPackage(ExamInfo exam);

		void RemoveTemp();

	    /// <summary>
	    /// When ignoreHash is true, metadata is read without checking the package hash.
	    /// </summary>
	    FullPackageMetadata ReadFullPackageMetadata(string pathToSave, bool ignoreHash);
    }
}
