/*
 * Compares waves by WaveCode alone, with any null side unequal. Hashing the same code keeps equal
 * waves in one bucket.
 */
using System.Collections.Generic;
using Evvetia.Print.Datasource.Data;

namespace Evvetia.Print.Datasource.Helpers
{
    internal class WaveEqualityComparer : IEqualityComparer<Wave>
    {
        public bool Equals(Wave x, Wave y)
        {
            if ((x == null) || (y == null))
                return false;

            return x.WaveCode == y.WaveCode;
        }

        public int GetHashCode(Wave obj) => obj.WaveCode.GetHashCode();
    }
}
