using Scheduler.Core.Enums;

namespace Evvetia.Common.Configurations
{
	/// <summary>
	/// Настройки сборки приложения (ОГЭ/ЕГЭ).
	/// </summary>
	public class ConfigurationItem
	{
		public EncryptionType EncryptionType { get; set; }
		public UiTechnology UiType { get; set; }
		public ExamType ExamType { get; set; }
	}
}
