/*
 * Exam details shared by the blank modifiers. The integer codes are zero-padded at print time, so
 * RegionCode 7 prints as 07.
 */
using System;

namespace PdfPageModifier.Params
{
    public class ExamInfoParam
    {
        public DateTime ExamDate { get; set; }

        public int RegionCode { get; set; }

        public int StationCode { get; set; }

        public int SubjectCode { get; set; }

        public int PositionNumber { get; set; }

        public bool IsReserve { get; set; }

        public int AuditoriumCode { get; set; }

        public string SubjectName { get; set; }
    }
}
