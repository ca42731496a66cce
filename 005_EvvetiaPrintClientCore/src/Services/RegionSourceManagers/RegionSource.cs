/*
 * Holds one region's print settings: region code, source type and two flags. Fills them either
 * from explicit values or by parsing one semicolon-separated text line.
 */
using System;
using Evvetia.Print.Datasource.Enum;

namespace Evvetia.Print.Client.Core.Services.RegionSourceManagers
{
    public class RegionSource
    {
        public RegionSource(int regionCode, SourceType source, bool allowChangeSource, bool scanInAuditory)
        {
            RegionCode = regionCode;
            Source = source;
            AllowChangeSource = allowChangeSource;
            ScanInAuditory = scanInAuditory;
        }

        /// <summary>
        /// Expects at least four numeric fields. For example, "77;1;0;1" gives region 77, source
        /// (SourceType)1, AllowChangeSource false and ScanInAuditory true. Any nonzero flag means
        /// true, and non-numeric text throws FormatException.
        /// </summary>
        public RegionSource(string csv)
        {
            var col = csv.Split(';');
            RegionCode = Convert.ToInt32(col[0]);
            Source = (SourceType)Convert.ToInt32(col[1]);
            AllowChangeSource = Convert.ToBoolean(Convert.ToInt32(col[2]));
            ScanInAuditory = Convert.ToBoolean(Convert.ToInt32(col[3]));
        }

        public int RegionCode { get; private set; }
        public SourceType Source { get; private set; }
        public bool AllowChangeSource { get; private set; }
        public bool ScanInAuditory { get; private set; }
    }
}
