using Evvetia.Common.Infrastructure.Enums;

namespace Evvetia.Enum
{
	/// <summary>
	/// Действия обработки ЭМ в журнале (значения <see cref="ActionEnum"/>).
	/// </summary>
	public static class EvvetiaProcessAction
	{
		/// <summary>Запись о печати ЭМ.</summary>
		public const ActionEnum PrintDocument = ActionEnum.PrintEvvetia;
	}
}
