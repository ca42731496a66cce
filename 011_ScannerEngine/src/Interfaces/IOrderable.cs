/*
 * Declares the blank fields that ordering code works on. IScanService returns them from
 * GetScansMetadataAsync and accepts any implementing type in UpdateScansAsync and CheckLinks.
 */
using Evvetia.Common.Infrastructure.Enums;
using System;

namespace Scanner.Engine.Interfaces
{
    public interface IOrderable
    {
        /// <summary>
        /// Id бланка, который будет сохранен в БД
        /// </summary>
        Guid Id { get; set; }
        int BlankNumber { get; set; }
        BlankBarcodeType BlankType { get; set; }
        FormStationCodes BlankSubType { get; set; }
        int SubjectCode { get; set; }
        string Barcode { get; set; }
        string LinkedBarcode { get; set; }
        /// <summary>
        /// IFilterable declares these same two flags, so one type can implement both interfaces.
        /// </summary>
        bool NotFoundNextBlank { get; set; }
        bool NotFoundPreviousBlank { get; set; }
        DateTime ScanTime { get; set; }
    }
}
