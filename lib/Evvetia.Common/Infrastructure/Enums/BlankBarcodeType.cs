/*
 * Bit flags for blank types. A combination with no name of its own, such as Ppe|Label (66), is
 * described as "Ppe, Label".
 */
using System;

namespace Evvetia.Common.Infrastructure.Enums
{
	/// <summary>
	/// Тип бланка или формы по штрихкоду.
	/// </summary>
	[Flags]
	public enum BlankBarcodeType
	{
		None = 0,
		Unknown = 1,
		Ppe = 2,
		PpeOther = 4,
		Mash1204 = 8,
		AppealBlank = 16,
		GVE = 32,
		Label = 64,
		Answers1 = 128,
		Answers2Sheet1 = 256,
		Answers2Sheet2 = 512,
		AdditionalAnswers2 = 1024,
		PpeForm = 2048,
		StationForm = 4096,
		AuditoryForm = 8192,
		TE = 16384,
		Version1 = 32768,
		/// <summary>
		/// Blanks (67520) includes Version2 but not Version1.
		/// </summary>
		Version2 = 65536,
		/// <summary>Все бланки участника.</summary>
		Blanks = Label | Answers1 | Answers2Sheet1 | Answers2Sheet2 | AdditionalAnswers2 | Version2
	}
}
