/*
 * Implements IBarcodeInfo as a plain settable pair of blank barcode type and form station subtype.
 */
using Evvetia.Common.Infrastructure.Enums;
using Scanner.BarcodeReader;

namespace Scanner.Engine.Dto
{
    public class BarcodeInfo : IBarcodeInfo
    {
        public BlankBarcodeType ScanType { get; set; }
        public FormStationCodes SubType { get; set; }
    }
}
