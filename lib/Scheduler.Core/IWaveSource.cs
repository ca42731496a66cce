/*
 * Source that gives the schedule's waves as a list of Wave.
 */
using System.Collections.Generic;
using Scheduler.Core.Entities;

namespace Scheduler.Core
{
    public interface IWaveSource
    {
        List<Wave> GetWaves();
    }
}
