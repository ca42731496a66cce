// Stand-in for the Dynamsoft Barcode Reader .NET SDK (commercial, not served): only the
// Dynamsoft.Barcode.BarcodeFormat flags that Scanner.BarcodeReader.BarcodeImagingResult carries.
// Nothing in the project decodes through Dynamsoft; the values are the SDK's format bits
// (011 ScanCreatorService compares the QR code with the raw 0x04000000).
using System;

namespace Dynamsoft.Barcode
{
    [Flags]
    public enum BarcodeFormat : long
    {
        DataMatrix = 0x08000000
    }
}
