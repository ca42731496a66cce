using Evvetia.Common.Infrastructure.Enums;

namespace Scanner.BarcodeReader
{
    /// <summary>
    /// Sheet type and form code of a recognised barcode.
    /// </summary>
    public interface IBarcodeInfo
    {
        BlankBarcodeType ScanType { get; set; }

        FormStationCodes SubType { get; set; }
    }
}
