/*
 * Bit flags that combine. For QrCode|Border (12), GetDescription returns "QrCode, Border".
 */
using System;

namespace Evvetia.Common.Infrastructure.Enums
{
	/// <summary>
	/// Нарушения формата отсканированного бланка.
	/// </summary>
	[Flags]
	public enum BadFormatType
	{
		None = 0,
		BadFormat = 1,
		DataMatrixCompare = 2,
		QrCode = 4,
		Border = 8,
		Honesty = 16,
		CorruptedDataQR = 32,
		NonStandardBarCodePattern = 64,
		VerifyAdditionalInfoFail = 128,
		BadGraphicMarkersPosition = 256
	}
}
