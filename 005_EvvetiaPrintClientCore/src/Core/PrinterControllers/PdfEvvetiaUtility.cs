/*
 * Stamps exam details onto generated PDF blank sets and builds the string encoded in a protocol
 * form's QR code. Both methods read the current exam from the event logger and look up the
 * subject's blank set type through the repository resolved from the container. GetProtocolQrData
 * packs exam codes into fixed-width digit fields, with one digit chosen by the blank set type.
 * AddInformation splits the PDF into parts and stamps an image and five text lines onto the first
 * parts, with the set type deciding how many. It then merges every part back together in order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Infrastructure;
using Evvetia.Print.Client.Core.Core;
using Evvetia.Print.PdfHelper;
using Evvetia.Print.Datasource.Repository;
using Scheduler.Core.Enums;

namespace Evvetia.Print.Client.Core.Core.PrinterControllers
{
    public class PdfEvvetiaUtility
    {
        #region Methods

        /// <summary>
        /// The payload is a concatenation of fixed-width fields: for example, subject 5, region 77,
        /// station 12 and auditorium 3 become "05", "77", "0012" and "0003". The last field is the
        /// current local time as MMddHH, so two calls made on either side of an hour boundary give
        /// different strings.
        /// </summary>
        public static string GetProtocolQrData(string formCode)
        {
            var info = Loggers.Events.GetExamInfo();
            // First throws if no subject in the repository has the exam's subject code.
            var blankSetType = AutofacBuilder.Get<SubjectRepository>().GetAll().First(x => x.SubjectCode == info.SubjectCode).BlankSetType;
            // Blank set types C and O give "1"; every other type gives "0".
            var blankType = (blankSetType == BlankSetType.C || blankSetType == BlankSetType.O) ? "1" : "0";
            return string.Format("{0}{1}{2}{3}{4:MMdd}{5:00}{6:00}{7:0000}{8:0000}{9}{10:MMddHH}",
                formCode,
                blankType,
                "01",
                "01",
                info.ExamDateDate,
                info.SubjectCode,
                info.AuditoriumInfo.RegionCode,
                info.AuditoriumInfo.StationCode,
                info.AuditoriumInfo.AuditoriumCode, "0", DateTime.Now);
        }

        /// <summary>
        /// Returns a new merged PDF; parts beyond the stamped count pass through unchanged.
        /// </summary>
        public static byte[] AddInformation(byte[] document, DateTime generationDate, ILogger logger)
        {
            var docs = PdfHelper.PdfHelper.SplitPdf(document);
            var info = Loggers.Events.GetExamInfo();
            var auditory = $"№ аудитории: {info.AuditoriumInfo.AuditoriumCode:0000}";
            var workStation = $"№ компьютера: {info.AuditoriumInfo.PositionNumber:000}" +
                              (info.AuditoriumInfo.IsReserve ? $" (Резерв)" : "");
            var examDate = $"Дата экзамена: {info.ExamDateDate:dd.MM.yyyy}";
            var printDate = $"Время печати: {generationDate:dd.MM.yyyy HH:mm:ss}";
            
            var blankSetType = AutofacBuilder.Get<SubjectRepository>().Get(info.SubjectCode).BlankSetType;
            // docLen is how many leading parts get stamped: L stamps 4, C and O stamp 1, and R
            // stamps 2. Any other type stamps none, so the merge returns the parts as they were
            // split.
            var docLen = 0;
            if (blankSetType == BlankSetType.L)
            {
                docLen = 4;
            }
            else if (blankSetType == BlankSetType.C || blankSetType == BlankSetType.O)
            {
                docLen = 1;
            }
            else if (blankSetType == BlankSetType.R)
            {
                docLen = 2;
            }
            // Shared anchor for the image and all text lines; every position below is an offset
            // from it.
            var staticXPos = 363f;
            var staticYPos = 474f;
            // Expects the split to yield at least docLen parts, since docs[i] is indexed directly.
            for (var i = 0; i < docLen; i++)
            {
                // Places the image at (416, 521) with a size of 157 by 65.
                docs[i] = PdfHelper.PdfHelper.Addimg(docs[i], 53f + staticXPos, 47f + staticYPos, 157, 65);
                // The heading sits at (445, 575). The four detail lines start at X 421 and step
                // down 12 units each, from Y 563 to Y 527.
                var textToPdFs = new List<TextToPdf>
                {
                    new TextToPdf
                    {
                        FontSize = 9,
                        Message = "Тестовый комплект ЭМ",
                        PageNumbers = 1,
                        XPos = staticXPos + 82f,
                        YPos = staticYPos + 101f,
                    },
                    new TextToPdf
                    {
                        FontSize = 9,
                        Message = auditory,
                        PageNumbers = 1,
                        XPos = staticXPos + 58f,
                        YPos = staticYPos + 101f - 12,
                    },
                    new TextToPdf
                    {
                        FontSize = 9,
                        Message = workStation,
                        PageNumbers = 1,
                        XPos = staticXPos + 58f,
                        YPos = staticYPos + 101f - 24,
                    },
                    new TextToPdf
                    {
                        FontSize = 9,
                        Message = examDate,
                        PageNumbers = 1,
                        XPos = staticXPos + 58f,
                        YPos = staticYPos + 101f - 36,
                    },
                    new TextToPdf
                    {
                        FontSize = 9,
                        Message = printDate,
                        PageNumbers = 1,
                        XPos = staticXPos + 58f,
                        YPos = staticYPos + 101f - 48,
                    }
                };
                // Each stamped part is rewritten twice: first with the image, then with the black
                // text.
                docs[i] = PdfHelper.PdfHelper.AddTextToPdf(docs[i], textToPdFs, Color.Black);
            }
            // Merging in split order keeps stamped and unstamped parts in their original sequence.
            return PdfHelper.PdfHelper.MergePdf(docs.ToArray());
        }

        #endregion
    }
}
