/*
 * Keeps a static per-region table parsed from the encrypted "RegionSources" app setting. The table
 * is loaded on the first lookup and reused after that. A region that is not listed gets a default
 * entry, which is cached as well.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Evvetia.Serializer.SimpleDecrypt;

namespace Scanner.Engine.Core
{
    public class RegionSourceManager
    {
        private static Dictionary<int, RegionSource> _regionSources;

        private static Dictionary<int, RegionSource> ReadFromString(string source)
        {
            var result = new Dictionary<int, RegionSource>();
            // A missing setting gives null after the ?. call, which yields an empty table rather
            // than an error.
            if (string.IsNullOrEmpty(source))
            {
                return result;
            }

            // Each '\n'-separated line is parsed by RegionSource as "code;flag"; a repeated region
            // code makes Add throw.
            var lines = source.Split(new[] {'\n'});
            foreach (var item in lines)
            {
                var region = new RegionSource(item);
                result.Add(region.RegionCode, region);
            }

            return result;
        }

        public static RegionSource GetSourceByRegion(int regionCode)
        {
            if (_regionSources == null)
            {
                var regionSources = ConfigurationManager.AppSettings["RegionSources"]?.DecryptAsUnicode();
                _regionSources = ReadFromString(regionSources);
            }

            if (_regionSources.TryGetValue(regionCode, out var result))
            {
                return result;
            }

            // A default entry has ScanInAuditory false, and later lookups for that region return
            // the same object.
            result = new RegionSource(regionCode);
            _regionSources.Add(regionCode, result);

            return result;
        }
    }
}
