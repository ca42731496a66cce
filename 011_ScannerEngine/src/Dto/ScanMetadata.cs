/*
 * Carries a scan's id, blank number, type and subtype, subject code, barcode and linked barcode,
 * flags for a missing next or previous blank, and scan time. Like the full Scan class, it
 * implements IOrderable.
 */
using System;
using Evvetia.Common.Infrastructure.Enums;
using Scanner.Engine.Interfaces;

namespace Scanner.Engine.Dto
{
    /// <summary>
    /// Подмножество полей основного класса сканов.
    /// </summary>
    public class ScanMetadata : IOrderable
    {
        public Guid Id { get; set; }
        public int BlankNumber { get; set; }
        public BlankBarcodeType BlankType { get; set; }
        public FormStationCodes BlankSubType { get; set; }
        public int SubjectCode { get; set; }
        public string Barcode { get; set; }
        public string LinkedBarcode { get; set; }
        
        public bool NotFoundNextBlank { get; set; }
        public bool NotFoundPreviousBlank { get; set; }
     
        public DateTime ScanTime { get; set; }
    }
}
