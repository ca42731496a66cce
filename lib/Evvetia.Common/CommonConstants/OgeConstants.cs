namespace Evvetia.Common.CommonConstants
{
	/// <summary>
	/// Константы ОГЭ.
	/// </summary>
	public class OgeConstants : ICommonConstants
	{
	}
}
