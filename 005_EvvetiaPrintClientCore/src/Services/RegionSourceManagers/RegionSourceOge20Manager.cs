/*
 * Always reports the OGE_20 source with both flags off. The first call's region code is cached
 * statically, and later calls get that same instance whatever code they pass.
 */
using Evvetia.Print.Datasource.Enum;

namespace Evvetia.Print.Client.Core.Services.RegionSourceManagers
{
    public class RegionSourceOge20Manager : IRegionSourceManager
    {
        private static RegionSource _regionSource;

        public RegionSource GetSourceByRegion(int regionCode)
        {
            if (_regionSource == null)
            {
                _regionSource = new RegionSource(regionCode, SourceType.OGE_20, false, false);
            }

            return _regionSource;
        }
    }
}
