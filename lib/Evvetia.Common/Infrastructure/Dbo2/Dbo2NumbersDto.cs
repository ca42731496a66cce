using Evvetia.Common.Infrastructure.Enums.Common;

namespace Evvetia.Common.Infrastructure.Dbo2
{
	/// <summary>
	/// Номер бланка ДБО-2 из ключа.
	/// </summary>
	public class Dbo2NumbersDto
	{
		public string Number { get; set; }

		public BlankKind BlankKind { get; set; }
	}
}
