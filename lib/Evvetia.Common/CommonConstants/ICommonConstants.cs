namespace Evvetia.Common.CommonConstants
{
	/// <summary>
	/// Константы технологии экзамена.
	/// </summary>
	public interface ICommonConstants
	{
	}
}
