using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Entities;
using System.Xml.Serialization;

namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// Документ для КИМов
    /// </summary>
    [Serializable]
    public class PrintedDocument : GuidEntity
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        public PrintedDocument()
        {
            
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        public PrintedDocument(ActionEnum action)
        {
            // Only this constructor creates the list; the parameterless one leaves Printings null,
            // which is why the latest-print properties below guard with ?. before reading it.
            Printings = new List<PrintDocumentInfo>();
            Action = action;
        }

        #region Properties

        /// <summary>
        /// FK. Идентификатор информации об экзамене
        /// </summary>
        [ForeignKey("ExamInfo")]
        public Guid ExamInfoId { get; set; }

        /// <summary>
        /// Информация об экзамене
        /// </summary>
        public ExamInfo ExamInfo { get; set; }

        /// <summary>
        /// Имя принтера для печати
        /// </summary>
        public string PrinterName { get; set; }

        /// <summary>
        /// Действие
        /// </summary>
        [XmlIgnore]
        public ActionEnum Action { get; set; }

        /// <summary>
        /// Печать успешна
        /// </summary>
        public bool IsSuccess
        {
            get
            {
                // The latest print is the one with the highest Key, not the latest PrintDate;
                // success is judged by that single entry, so an earlier failure followed by a
                // success yields true.
                return Printings?.Any() == true && Printings.OrderByDescending(c => c.Key).First().PrintDocumentStatus == PrintDocumentStatus.Success;
            }
        }

        /// <summary>
        /// Сообщение состояния
        /// </summary>
        public string StatusMessage
        {
            get
            {
                // Null and empty Printings are treated alike: no print history means no status
                // message.
                if (Printings?.Any() != true)
                {
                    return null;
                }

                return Printings.OrderByDescending(c => c.Key).First().StatusMessage;
            }
        }

        /// <summary>
        /// Дата и время последней печати
        /// </summary>
        public DateTime? LastPrintDate
        {
            get
            {
                if (Printings?.Any() != true)
                {
                    return null;
                }

                // Picks by Key like IsSuccess, so the date shown always belongs to the same entry
                // whose status is reported.
                return Printings.OrderByDescending(c => c.Key).First().PrintDate;
            }
        }
        /// <summary> 
        /// Список информации о каждой печати
        /// </summary>
        /// <remarks>
        /// Документ может быть распечатан несколько раз
        /// </remarks>
        public List<PrintDocumentInfo> Printings { get; set; }

        /// <summary>
        /// Информация о каждой печати
        /// </summary>
        [NotMapped]
        public List<PrintDocumentInfo> SuccessPrintings => Printings?.Where(c=>c.PrintDocumentStatus ==PrintDocumentStatus.Success).ToList() ?? new List<PrintDocumentInfo>();

        /// <summary>
        /// Число бумаг формата А4 для 15 вариантов КИМ
        /// </summary>
        public int Evvetia15PappersNeeded => EvvetiaPagesCount * 15;

        /// <summary>
        /// Taken from the first successful print in list order, not the latest; with no successful
        /// print this is 0, so Evvetia15PappersNeeded is 0 too (e.g. 4 pages gives 60 sheets).
        /// </summary>
        public int EvvetiaPagesCount
        {
            get
            {
                if (SuccessPrintings.Count == 0) return 0;

                return SuccessPrintings[0].PagesCount;
            }
        }
        #endregion
    }
}
