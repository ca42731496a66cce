/*
 * Data of a station's DBO-2 key file.
 */
using System.Collections.Generic;

namespace Evvetia.Common.Infrastructure.Dbo2
{
	/// <summary>
	/// Ключ ДБО-2 (файл ключа станции).
	/// </summary>
	public class Dbo2KeyDto
	{
		public int RegionCode { get; set; }

		public int StationCode { get; set; }

		public string ComputerUniqueHash { get; set; }

		public bool IsStandartWaveType { get; set; }

		/// <summary>
		/// Each number in this list comes with its blank kind.
		/// </summary>
		public IEnumerable<Dbo2NumbersDto> Dbo2NumbersDto { get; set; }
	}
}
