using System;

namespace Scanner.Engine.Core
{
    /// <summary>
    /// Per-region setting of whether scanning happens in the room.
    /// </summary>
    public class RegionSource
    {
        public int RegionCode { get; private set; }
        public bool ScanInAuditory { get; private set; }

        /// <summary>
        /// Использовать для загрузки настроек из конфига, строка 003;1
        /// </summary>
        /// <param name="csv"></param>
        public RegionSource(string csv)
        {
            // Expects at least two fields; the second must be an integer, and any non-zero value
            // means true. Missing or non-numeric fields throw.
            var temp = csv.Split(new[] {';'});

            RegionCode = Convert.ToInt32(temp[0]);
            ScanInAuditory = Convert.ToBoolean(Convert.ToInt32(temp[1]));
        }

        /// <summary>
        /// Использовать для первичного создания объекта
        /// </summary>
        /// <param name="regionCode"></param>
        public RegionSource(int regionCode)
        {
            // ScanInAuditory keeps its default of false.
            RegionCode = regionCode;
        }
    }
}
