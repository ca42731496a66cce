using System.Collections.Generic;
using Scanner.Engine.Dto;

namespace Scanner.Engine.Utils
{
    /// <summary>
    /// Sheet kinds are equal when type and form code match.
    /// </summary>
    public class BlankTypeEqualityCompare : IEqualityComparer<BlankType>
    {
        public bool Equals(BlankType x, BlankType y)
        {
            if (x == null || y == null) return x == y;
            return x.Type == y.Type && x.SubType == y.SubType;
        }

        public int GetHashCode(BlankType obj)
        {
            return obj.Type.GetHashCode() ^ (obj.SubType.GetHashCode() << 8);
        }
    }
}
