namespace Scanner.BarcodeReader
{
    /// <summary>
    /// Reads the data carried by a sheet's QR code; handed in by the scanning station program.
    /// </summary>
    public interface IBarcodeParser
    {
        /// <summary>
        /// Barcode of the sheet the QR code links to, or null; <paramref name="qrCode"/> may be null.
        /// </summary>
        string GetLinkedBarcode(string qrCode);
    }
}
