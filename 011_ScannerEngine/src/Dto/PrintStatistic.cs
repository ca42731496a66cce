/*
 * Describes one print record: date, blank kind, count, numbers text, status, wave-type flag and
 * print session id. StatusDescription and BlankKindDescription are recomputed on every read
 * through the GetDescription extension rather than stored.
 */
using System;
using Evvetia.Common.Infrastructure.Enums.Common;
using Evvetia.Extension;

namespace Scanner.Engine.Dto
{
    public class PrintStatistic
    {
        public DateTime PrintDate { get; set; }
        public BlankKind BlankKind { get; set; }
        public int Count { get; set; }
        public string Numbers { get; set; }
        public PrintStatus Status { get; set; }
        public bool IsStandartWaveType { get; set; }

        public string StatusDescription => Status.GetDescription();
        public string BlankKindDescription => BlankKind.GetDescription();
        
        /// <summary>
        /// Id сессии печати для перепечати
        /// </summary>
        public Guid PrintSesstionId { get; set; }
    }
}
