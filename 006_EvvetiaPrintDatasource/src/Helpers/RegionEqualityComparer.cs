/*
 * Compares regions by RegionCode alone, treating any null side as unequal. The hash is the code's
 * own hash, so equal codes share a bucket.
 */
using Evvetia.Print.Datasource.Data;
using System.Collections.Generic;

namespace Evvetia.Print.Datasource.Helpers
{
    internal class RegionEqualityComparer : IEqualityComparer<Region>
    {
        public bool Equals(Region x, Region y)
        {
            if ((x == null) || (y == null))
                return false;

            return x.RegionCode == y.RegionCode;
        }

        public int GetHashCode(Region obj) => obj.RegionCode.GetHashCode();
    }
}
