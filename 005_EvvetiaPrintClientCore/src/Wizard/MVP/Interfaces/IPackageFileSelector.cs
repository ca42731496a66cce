/*
 * Two file-picker views. One returns string keys paired with file bytes and package metadata, the
 * other returns string keys paired with full-package metadata, and both can be cleared.
 */
using Evvetia.Common.MVP.Interfaces;
using Evvetia.Entities.Packages;
using System.Collections.Generic;

namespace Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;

#region MVP

public interface
    IPackageFileSelector : IView
{
    KeyValuePair<string, System.Tuple<byte[], PackageMetadata>>[] Files { get; }
    void Clear();
}

public interface
    IFullPackageFileSelector : IView
{
    KeyValuePair<string, FullPackageMetadata>[] Files { get; }
    void Clear();
}
#endregion MVP
