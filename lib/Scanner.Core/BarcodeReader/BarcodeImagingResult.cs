using Dynamsoft.Barcode;
using Evvetia.Common.Infrastructure.Enums;

namespace Scanner.BarcodeReader
{
    /// <summary>
    /// One barcode recognised on a scanned image, with the sheet type and form code it names.
    /// </summary>
    public class BarcodeImagingResult
    {
        public BarcodeFormat BarcodeFormat { get; set; }

        public string Barcode { get; set; }

        public BlankBarcodeType BarcodeType { get; set; }

        public FormStationCodes FormStationCode { get; set; }
    }
}
