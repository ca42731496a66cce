/*
 * Builds an exam wave from one "code;name" schedule line.
 */
using Scheduler.Core.Models;

namespace Scheduler.Core.Entities
{
    /// <summary>
    /// Exam period (wave). Line: <c>code;name</c>, e.g. <c>2;Основной период</c>.
    /// </summary>
    public class Wave
    {
        public int WaveCode { get; private set; }

        public string WaveName { get; private set; }

        public Wave(string line)
        {
            // A blank line leaves WaveCode 0 and WaveName null.
            if (ScheduleLine.IsBlank(line))
                return;
            var fields = new ScheduleLine(line, 2, 2);
            // A non-numeric code such as "II" throws a FormatException naming the line.
            WaveCode = fields.Int(0);
            WaveName = fields.String(1);
        }
    }
}
