/*
 * Builds a region from one schedule line, letting ScheduleLine split, trim and check the fields.
 */
using Scheduler.Core.Models;

namespace Scheduler.Core.Entities
{
    /// <summary>
    /// Region of the country. Line: <c>code;name</c>, e.g. <c>77;Москва</c>.
    /// </summary>
    public class Region
    {
        public int RegionCode { get; private set; }

        public string RegionName { get; private set; }

        public Region(string line)
        {
            // A blank line leaves RegionCode 0 and RegionName null instead of throwing.
            if (ScheduleLine.IsBlank(line))
                return;
            // Exactly two fields, so "77;Москва;x" throws a FormatException.
            var fields = new ScheduleLine(line, 2, 2);
            RegionCode = fields.Int(0);
            RegionName = fields.String(1);
        }
    }
}
