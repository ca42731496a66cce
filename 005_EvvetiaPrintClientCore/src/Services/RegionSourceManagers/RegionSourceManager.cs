/*
 * Maps region codes to RegionSource settings loaded from the encrypted "RegionSources" app
 * setting. The setting is decrypted and parsed on the first lookup, and the table is then cached
 * in a static field shared by all instances.
 */
using System.Collections.Generic;
using System.Configuration;
using Evvetia.Serializer.SimpleDecrypt;

namespace Evvetia.Print.Client.Core.Services.RegionSourceManagers
{
    public class RegionSourceManager : IRegionSourceManager
    {
        private static Dictionary<int, RegionSource> _regionSources;

        private Dictionary<int, RegionSource> ReadFromString(string source)
        {
            var result = new Dictionary<int, RegionSource>();
            // Each newline-separated line becomes one RegionSource. A line that does not parse
            // throws, and a repeated region code makes Dictionary.Add throw.
            var lines = source.Split('\n');

            foreach (var line in lines)
            {
                var regionSource = new RegionSource(line);
                result.Add(regionSource.RegionCode, regionSource);
            }

            return result;
        }

        public RegionSource GetSourceByRegion(int regionCode)
        {
            if (_regionSources == null)
            {
                var sourceCrypt = ConfigurationManager.AppSettings["RegionSources"];
                var source = sourceCrypt.DecryptAsUnicode();

                _regionSources = ReadFromString(source);
            }

            // An unknown region code leaves result at its default, so the method returns null.
            _regionSources.TryGetValue(regionCode, out var result);

            return result;
        }
    }
}
