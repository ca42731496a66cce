using System;
using System.Drawing;
using Evvetia.Common.Infrastructure.Enums;
using Scanner.Engine.Interfaces;

namespace Scanner.Engine.Dto
{
    /// <summary>
    /// Full scan record. ScanMetadata holds a subset of these fields.
    /// </summary>
    public class Scan : IFilterable, IOrderable
    {
        public Guid Id { get; set; }
        public Guid AuditoryId { get; set; }
        public int SubjectCode { get; set; }
        /// <summary>
        /// Raw numeric blank type kept as an int, separate from BlankType.
        /// </summary>
        public int AbbyBlankType { get; set; }
        public int BlankNumber { get; set; }
        public string Barcode { get; set; }
        public string QrCode { get; set; }
        /// <summary>
        /// Computed from the flags; any combination that includes BadFormat counts as wrong
        /// geometry.
        /// </summary>
        public bool WrongGeometry => BadFormatType.HasFlag(BadFormatType.BadFormat);
        public BlankBarcodeType BlankType { get; set; }
        public FormStationCodes BlankSubType { get; set; }
        public BadFormatType BadFormatType { get; set; }
        public string Comment { get; set; }
        public bool HasComment => !string.IsNullOrEmpty(Comment);

        public bool NotFoundNextBlank { get; set; }
        public bool NotFoundPreviousBlank { get; set; }
        
        /// <summary>
        /// Если текущая страница последняя, то содержит
        /// штриход пустого бланка с следующей страницы
        /// </summary>
        public string LinkedBarcode { get; set; }

        /// <summary>
        /// Штрих код в прямоугольнике следующей страницы.
        /// Заполняется только для страниц которые имеют следующую страницу
        /// Для последней страницы это поле будет пустое
        /// </summary>
        public Rectangle NextSheetBarcodeRectangle { get; set; }

        public string Md5Hash { get; set; }
        public DateTime ScanTime { get; set; }
        public DateTime CompletedTime { get; set; }
        /// <summary>
        /// Nullable counts stay null until the matching recognition step has filled them.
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

        /// <summary>
        /// Идентификатор изображения в базе данных для лениовых загрузок
        /// </summary>
        public string ImageKey { get; set; }

        public bool IsDeleted { get; set; }
        public string ScanError { get; set; }
        /// <summary>
        /// HasScanError is stored on its own and is not computed from ScanError.
        /// </summary>
        public bool HasScanError { get; set; }

        /// <summary>
        /// В сыром виде <see cref="BadFormatType.BadFormat"/>
        /// </summary>
        public bool IsBadFormat { get; set; }

        /// <summary>
        /// May be null when only ImageKey is filled and the image has not been loaded yet.
        /// </summary>
        public Image Image { get; set; }
    }
}
