/*
 * Source that gives the schedule's regions as a list of Region.
 */
using System.Collections.Generic;
using Scheduler.Core.Entities;

namespace Scheduler.Core
{
    public interface IRegionSource
    {
        List<Region> GetRegions();
    }
}
