using System.Collections.Generic;

namespace Scanner.Engine.Utils
{
    /// <summary>
    /// Print places are equal when region, PPE, room, position and reserve flag all match.
    /// </summary>
    public class QrStationInfoEqualityComparer : IEqualityComparer<QrStationInfo>
    {
        public bool Equals(QrStationInfo x, QrStationInfo y)
        {
            if (x == null || y == null) return x == y;
            return x.Region == y.Region && x.Ppe == y.Ppe && x.Auditory == y.Auditory &&
                   x.StationNumber == y.StationNumber && x.IsReserve == y.IsReserve;
        }

        public int GetHashCode(QrStationInfo obj)
        {
            return (obj.Region + obj.Ppe).GetHashCode() ^ obj.Auditory ^ (obj.StationNumber << 16);
        }
    }
}
