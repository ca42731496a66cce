/*
 * Presents one exam with its subject, wave, date, counts, progress and closure state, and formats
 * a multi-line text summary in Info.
 */
using System;
using System.Text;
using Evvetia.Common.Infrastructure.Enums;
using Scanner.Engine.Core;

namespace Scanner.Engine.Dto
{
    public class ExamView
    {
        public Guid Id { get; set; }
        public Subject Subject { get; set; }
        public Wave Wave { get; set; }
        public DateTime ExamDate { get; set; }
        public int AuditoryCount { get; set; }
        public int FullWorks { get; set; }
        public int ExpectedWorks { get; set; }
        public ExamState LastVisitedStep { get; set; }
        public Guid? LastVisitedAuditoryId { get; set; }
        public bool Closed { get; set; }
        /// <summary>
        /// Lifted comparison: a null Wave gives false, Wave.Id 100 gives true and 99 gives false.
        /// </summary>
        public bool CanDelete => Wave?.Id >= 100;
        public bool CanClose => !Closed;
        
        /// <summary>
        /// здесь храним чтоб не считать количество бо сложно достать
        /// </summary>
        public EndExamReason? EndExamReason { get; set; }

        public bool ProtocolWasSaved { get; set; }

        /// <summary>
        /// Pads the code to two digits, so code 5 with name X reads "05 - X"; Subject must be
        /// non-null.
        /// </summary>
        public string SubjectName => $"{Subject.Code:00} - {Subject.Name}";

        public bool ReviseCarriedOut { get; set; }

        /// <summary>
        /// Reads Wave and Subject directly, so both must be set before calling.
        /// </summary>
        public string Info()
        {
            var result = new StringBuilder();
            result.AppendLine($"Этап: {Wave.Name}");
            result.AppendLine($"Экзамен: {SubjectName}");
            result.AppendLine($"Дата экзамена: {ExamDate:dd.MM.yyyy}");
            result.AppendLine($"Кол-во аудиторий: {AuditoryCount}");
            result.AppendLine($"Кол-во работ: {FullWorks}");

            return result.ToString();
        }
    }
}
