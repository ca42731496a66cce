using System;
using System.Text;

namespace Evvetia.Common.Infrastructure.Entities
{
	/// <summary>
	/// Сведения о компьютере станции (для журнала, протоколов и актов).
	/// </summary>
	public class ComputerInfo
	{
		public string ComputerName { get; set; }

		public string UserName { get; set; }

		public string OperatingSystem { get; set; }

		public int ProcessorCount { get; set; }

		/// <summary>Строка аппаратных идентификаторов, по которой считается хеш.</summary>
		public string ComputerUniqueValue { get; set; }

		/// <summary>Уникальный хеш компьютера.</summary>
		public string ComputerUniqueHash { get; set; }

		public override string ToString()
		{
			var sb = new StringBuilder();
			sb.AppendLine($"Имя компьютера: {ComputerName}");
			sb.AppendLine($"Пользователь: {UserName}");
			sb.AppendLine($"Операционная система: {OperatingSystem}");
			sb.AppendLine($"Число процессоров: {ProcessorCount}");
			sb.Append($"Хеш компьютера: {ComputerUniqueHash}");
			return sb.ToString();
		}
	}
}
