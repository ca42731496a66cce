/*
 * Reads text lines from a subclass-supplied byte resource, builds one Region per line and returns
 * them sorted by RegionCode.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Scheduler.Core;
using Scheduler.Core.Entities;

namespace Scheduler
{
    public abstract class RegionSource : IRegionSource
    {
        protected abstract byte[] GetResource();

        public List<Region> GetRegions()
        {
            var regions = new List<Region>();
            using (var ms = new MemoryStream(GetResource()))
            {
                using (var reader = new StreamReader(ms))
                {
                    while (!reader.EndOfStream)
                        regions.Add(new Region(reader.ReadLine()));
                }
            }

            // OrderBy is a stable sort, so regions sharing a RegionCode keep their file order.
            return regions.OrderBy(r => r.RegionCode).ToList();
        }
    }
}
