/*
 * Builds act, notification and end-of-exam reports for a station and exam. Depending on the
 * overload, the result is a string, a byte array or a protocol object.
 */
using Evvetia.ProtocolEntities.Protocols;
using Scanner.Engine.Core;
using Scanner.Engine.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;
using Evvetia.Common.Infrastructure.Enums;

namespace Scanner.Engine.Interfaces
{
    public interface IReportService
    {
        Task<string> BuildActReport(Station station, ExamView exam, string driver);        

        /// <summary>
        /// Takes notifications grouped by auditory, in the shape
        /// INotificationService.GetNotifications yields for one auditory and subject.
        /// </summary>
        Task BuildExportNotificationReport(Dictionary<Auditory, IEnumerable<NotificationItem>> notifications,
            string fileName, Subject subject);

        Task<string> BuildEndExamReport(Station station, ExamView exam, EndExamReason reason, string driver);
        /// <summary>
        /// This overload takes no reason or driver and returns raw bytes.
        /// </summary>
        Task<byte[]> BuildEndExamReport(Station station, ExamView exam);
        Task<ProtocolScannerReport> BuildScanEndExamReport(Station station, ExamView exam, EndExamReason reason);

        Task<string> GenerateDbo2Act(Station station, string driver);
    }
}
