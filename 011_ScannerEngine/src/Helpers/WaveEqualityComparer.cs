/*
 * Waves are equal by Id alone, and the hash comes from Id.
 */
using System.Collections.Generic;
using Scanner.Core.Entities;

namespace Scanner.Engine.Helpers
{
    internal class WaveEqualityComparer : IEqualityComparer<Wave>
    {
        public bool Equals(Wave x, Wave y)
        {
            // A null on either side gives false, both null included.
            if (x == null || y == null) return false;
            return x.Id == y.Id;
        }

        public int GetHashCode(Wave obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
