/*
 * Describes one scanned sheet in the room given by AuditoryId: its barcodes, sheet type and
 * subtype, recognition results, times and error flags. The image bytes live in a separate Image
 * row that shares the scan's Id, and ScanDb deletes that row together with the scan.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Evvetia.Common.Infrastructure.Enums;

namespace Scanner.Core.Entities
{
    /// <summary>
    /// One scanned sheet with its recognised data; the image is kept in <see cref="Image"/>.
    /// </summary>
    public class Scan
    {
        public Scan()
        {
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Assigned in the constructor, so an Image row can take the same key before anything is
        /// saved.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public Guid Id { get; set; }
        public Guid AuditoryId { get; set; }
        public int SubjectCode { get; set; }
        public int AbbyBlankType { get; set; }
        public int BlankNumber { get; set; }
        public string Barcode { get; set; }
        public string QrCode { get; set; }
        public BlankBarcodeType BlankType { get; set; }
        public FormStationCodes BlankSubType { get; set; }
        public BadFormatType BadFormatType { get; set; }
        public string Comment { get; set; }
        public bool NotFoundNextBlank { get; set; }
        public bool NotFoundPreviousBlank { get; set; }
        public string LinkedBarcode { get; set; }
        public string NextSheetBarcodeRectangleXml { get; set; }
        public DateTime ScanTime { get; set; }
        public DateTime CompletedTime { get; set; }
        /// <summary>
        /// Nullable values here separate "not recognised or not set" from zero or false.
        /// </summary>
        public int? SpecifiedReplacementCount { get; set; }
        public int? WritingSquarePercent { get; set; }
        public int ReplacementNumbersCount { get; set; }
        public int ReplacementValuesCount { get; set; }
        public bool? ParticipantDeleted { get; set; }
        public bool? ParticipantNotFinished { get; set; }
        public int FieldsBConfidence { get; set; }
        public int FilledFieldsBCount { get; set; }
        public bool HasFio { get; set; }
        public bool HasSignatureParticipant { get; set; }
        public bool HasSignatureOrganizer { get; set; }
        public string ImageKey { get; set; }
        public bool IsDeleted { get; set; }
        public string ScanError { get; set; }
        public bool HasScanError { get; set; }
        public bool IsBadFormat { get; set; }

        /// <summary>
        /// Optional, and not virtual, so loading a scan brings in the image bytes only when it is
        /// included or loaded explicitly.
        /// </summary>
        public Image Image { get; set; }
    }
}
