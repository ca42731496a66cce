/*
 * Regions are equal by Id alone, and the hash comes from Id.
 */
using System.Collections.Generic;
using Scanner.Core.Entities;

namespace Scanner.Engine.Helpers
{
    internal class RegionEqualityComparer : IEqualityComparer<Region>
    {
        public bool Equals(Region x, Region y)
        {
            // A null on either side gives false, both null included.
            if (x == null || y == null) return false;
            return x.Id == y.Id;
        }

        public int GetHashCode(Region obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
