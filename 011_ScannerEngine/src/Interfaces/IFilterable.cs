using System;
using Evvetia.Common.Infrastructure.Enums;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Fields that statistics filtering reads to count works and find incomplete sets; the set
    /// matches IStatisticService's generic constraints.
    /// </summary>
    public interface IFilterable
    {
        /// <summary>
        /// Id бланка, который будет сохранен в БД
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// Subject code lets blanks of another subject in the same auditory be told apart.
        /// </summary>
        int SubjectCode { get; set; }
        string Barcode { get; set; }
        string QrCode { get; set; }

        BlankBarcodeType BlankType { get; set; }
        FormStationCodes BlankSubType { get; set; }

        /// <summary>
        /// Тип ошибки формата бланка
        /// </summary>
        BadFormatType BadFormatType { get; set; }

        /// <summary>
        /// Free text set by the operator through IScanService.SetCommentAsync.
        /// </summary>
        string Comment { get; set; }
        /// <summary>
        /// Neighbour-link flags that mark a blank whose paired next or previous blank was not found
        /// in the set.
        /// </summary>
        bool NotFoundNextBlank { get; set; }
        bool NotFoundPreviousBlank { get; set; }
    }
}
