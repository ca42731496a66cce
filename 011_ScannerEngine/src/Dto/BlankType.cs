/*
 * Pairs a blank barcode type with its form station subtype.
 */
using Evvetia.Common.Infrastructure.Enums;

namespace Scanner.Engine.Dto
{
    public class BlankType
    {
        public BlankBarcodeType Type { get; set; }
        public FormStationCodes SubType { get; set; }
    }
}
