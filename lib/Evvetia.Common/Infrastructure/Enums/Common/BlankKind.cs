/*
 * The Description texts are shown through GetDescription. Standart is the default value of zero.
 */
using System.ComponentModel;

namespace Evvetia.Common.Infrastructure.Enums.Common
{
	/// <summary>
	/// Вид бланка ДБО-2.
	/// </summary>
	public enum BlankKind
	{
		[Description("Стандартный")]
		Standart = 0,
		[Description("Китайский язык")]
		Chine = 1,
		[Description("Физика")]
		Physics = 2
	}
}
