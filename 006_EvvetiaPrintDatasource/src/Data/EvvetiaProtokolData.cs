/*
 * Carries the values printed on an exam protocol: location codes, times and counts already held as
 * strings, flags that choose form variants, and two report lists. It is stored one-to-one with
 * ExamInfo through a shared key. The constructor stamps the creation time, and ToString renders a
 * short text summary of the print run.
 */
using Evvetia.Common.Infrastructure.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text;
using System.Xml.Serialization;

namespace Evvetia.Print.Datasource.Data
{
    [Serializable]
    public class EvvetiaProtokolData
    {
        /// <summary>
        /// Date is set first and DocumentCreate is formatted from it, so both show the same moment;
        /// assigning Date later does not refresh DocumentCreate. The format gives day.month.year,
        /// the literal word в, then 24-hour hours and minutes separated by a dot.
        /// </summary>
        public EvvetiaProtokolData()
        {
            Date = DateTime.Now;
            DocumentCreate = Date.ToString("dd.MM.yyyy в HH.mm");
        }

        /// <summary>
        /// Key plus ForeignKey on one property make ExamInfoId both the primary key and the link to
        /// ExamInfo, allowing at most one protocol per exam.
        /// </summary>
        [Key]
        [ForeignKey("ExamInfo")]
        public Guid ExamInfoId { get; set; }

        public ExamInfo ExamInfo { get; set; }

        public string RegionCode { get; set; }

        public string StationCode { get; set; }

        public string AuditoriumCode { get; set; }

        public string PositionNumber { get; set; }

        public string IsReserve { get; set; }

        public string SubjectCode { get; set; }

        public string SubjectName { get; set; }

        public string ExamDate { get; set; }

        public string PrintersNames { get; set; }

        public string KeyUploadTime { get; set; }

        public string StartPrintTime { get; set; }

        public string EndPrintTime { get; set; }

        /// <summary>
        /// The counts below are strings, so they are shown exactly as assigned and no arithmetic is
        /// done on them here.
        /// </summary>
        public string ProcessedKimsCount { get; set; }

        public string UsedCount { get; set; }

        public string KimsDelayedCount { get; set; }

        public string NotPrintedKimsCount { get; set; }

        public string KimsDamagedCount { get; set; }

        public string KimsOtherCount { get; set; }

        /// <summary>
        /// Кол-во КИМов с техническим браком
        /// </summary>
        public string KimsDefectedCount { get; set; }

        public DateTime Date { get; set; }

        public string DocumentCreate { get; set; }

        public EndExamReason Reason { get; set; }

        public bool ShowReservePacks { get; set; }

        /// <summary>
        /// Есть ли возможность ввода КИМов с бланков при организации печати
        /// </summary>
        public bool IsScanAllowed { get; set; }

        /// <summary>
        /// Для дифференцирования формы с перечнем выполненных работ в зависимости от типа испытания (ЕГЭ/ГВЭ)
        /// </summary>
        public bool IsEge { get; set; }

        /// <summary>
        /// Перечень КИМов, напечатанных на ППЭ (перечень на форме № 6)
        /// </summary>
        [XmlIgnore]
        public List<PrintedEvvetiaItemReport> AllKims { get; set; }

        /// <summary>
        /// Перечень всех скачанных на ППЭ пакетов
        /// </summary>
        [XmlIgnore]
        public List<PackageItemReport> AllPackages { get; set; }

        public string MsuCode { get; set; }

        public string ParticipantCount { get; set; }

        /// <summary>
        /// Кол-во участников, которые не сдавали высокотехнологичный экзамен в 2022 году
        /// </summary>
        public string HightParticipantCount { get; set; }

        public string EndAdditionalPrintTime { get; set; }

        public string StartAdditionalPrintTime { get; set; }

        /// <summary>
        /// Lists key upload time, main print start and end, the counts and printer names. Location,
        /// subject, additional print times and the two lists are left out, and null values print as
        /// empty text.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"Загрузка ключа доступа к ЭМ: {KeyUploadTime}");
            sb.AppendLine($"Начало основной печати: {StartPrintTime}");
            sb.AppendLine($"Окончание основной печати: {EndPrintTime}");
            sb.AppendLine($"Количество КИМ, использованных участниками: {UsedCount}");
            sb.AppendLine($"Количество КИМ, напечатнных с техническим браком: {KimsDefectedCount}");
            sb.AppendLine($"Количество КИМ, испорченных участниками: {KimsDamagedCount}");
            sb.AppendLine($"Количество КИМ, с другими причинами брака: {KimsOtherCount}");
            sb.AppendLine($"Количество не напечатанных КИМ (неисправность оборудования): {NotPrintedKimsCount}");
            sb.AppendLine($"при печати использованы принтеры: {PrintersNames}");

            return sb.ToString();
        }
    }
}
