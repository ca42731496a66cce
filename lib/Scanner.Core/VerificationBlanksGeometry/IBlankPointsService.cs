using Evvetia.Common.Infrastructure.Enums;

namespace VerificationBlanksGeometry.Services
{
    /// <summary>
    /// Checks the graphic markers of a scanned sheet against the layout of its type; handed in by the
    /// scanning station program.
    /// </summary>
    public interface IBlankPointsService
    {
        bool Validate(BlankBarcodeType blankType, FormStationCodes formCode, byte[] image);
    }
}
