/*
 * Builds Wave objects from a byte resource provided by a subclass, one per text line, and returns
 * them ordered by WaveCode.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Scheduler.Core;
using Scheduler.Core.Entities;

namespace Scheduler
{
    public abstract class WaveSource : IWaveSource
    {
        protected abstract byte[] GetResource();
        
        public List<Wave> GetWaves()
        {
            var waves = new List<Wave>();
            // StreamReader honours a byte-order mark and otherwise decodes the bytes as UTF-8.
            using (var ms = new MemoryStream(GetResource()))
            {
                using (var reader = new StreamReader(ms))
                {
                    while (!reader.EndOfStream)
                        waves.Add(new Wave(reader.ReadLine()));
                }
            }

            return waves.OrderBy(w => w.WaveCode).ToList();
        }
    }
}
