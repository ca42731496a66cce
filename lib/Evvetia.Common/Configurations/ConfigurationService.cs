namespace Evvetia.Common.Configurations
{
	/// <summary>
	/// Текущие настройки приложения, задаются при запуске.
	/// </summary>
	public static class ConfigurationService
	{
		public static ConfigurationItem ConfigurationItem { get; set; }

		/// <summary>
		/// Технология интерфейса из <see cref="ConfigurationItem"/>; None, пока настройки не заданы.
		/// </summary>
		public static UiTechnology UiType => ConfigurationItem?.UiType ?? UiTechnology.None;
	}
}
