using System;
using System.Collections.Generic;
using Evvetia.Creator.Package;
using Evvetia.Entities.Packages;

namespace Evvetia.Creator.FullPackages
{
    /// <summary>
    /// Reading of internet full packages, for the full package managers.
    /// </summary>
    public interface IFullPackageCreator
    {
        FullPackageMetadata ReadFullPackageMetadata(string path);

        IEnumerable<Tuple<Guid, int, IEnumerable<PackageEvvetia>>> ReadEvvetiaPackageFromFullPackage(string path, PackageType type);
    }

    public class FullPackageCreator : PackageCreator, IFullPackageCreator
    {
    }
}
