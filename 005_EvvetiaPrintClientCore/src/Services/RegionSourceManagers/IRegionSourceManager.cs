namespace Evvetia.Print.Client.Core.Services.RegionSourceManagers;

/// <summary>
/// Управляет источниками регионов
/// </summary>
public interface IRegionSourceManager
{
    /// <summary>
    /// Returns the source configured for the given region code.
    /// </summary>
    RegionSource GetSourceByRegion(int regionCode);
}
