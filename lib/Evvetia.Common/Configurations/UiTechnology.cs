namespace Evvetia.Common.Configurations
{
	/// <summary>
	/// Технология экзамена, для которой собран интерфейс.
	/// </summary>
	public enum UiTechnology
	{
		None = 0,
		Ege = 1,
		Oge = 2
	}
}
