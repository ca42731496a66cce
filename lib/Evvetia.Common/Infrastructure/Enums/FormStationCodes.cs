/*
 * Form codes whose number is the code itself. GetDescription turns each one into its form name
 * through the Description attribute. All the values differ from one another, so a code read from a
 * QR maps to exactly one name. The enum is not marked Flags, so a code that is not listed, such as
 * 1234, comes back from GetDescription as the plain number "1234".
 */
using System.ComponentModel;

namespace Evvetia.Common.Infrastructure.Enums
{
	/// <summary>
	/// Код формы ППЭ (четыре цифры в QR-коде формы).
	/// </summary>
	public enum FormStationCodes
	{
		/// <summary>
		/// Zero is also the value of an unset field, so an unset field reads as "Не определена".
		/// </summary>
		[Description("Не определена")]
		Undefined = 0,
		[Description("ППЭ-05-02")]
		Ppe = 502,
		[Description("ППЭ-05-02-У")]
		ShapePpe = 521,
		[Description("ППЭ-05-03-У")]
		MashIknbrTest = 531,
		[Description("ППЭ-05-04-У")]
		MashIknbrEtalon = 541,
		[Description("ППЭ-18-МАШ")]
		Bd1800_001 = 1800,
		[Description("ППЭ-13-02-МАШ")]
		Bd1302 = 1302,
		[Description("ППЭ-13-03-У")]
		Bd13031 = 1331,
		[Description("ППЭ-13-03-У-МАШ")]
		Bd13033 = 1333,
		[Description("ППЭ-12-04-МАШ")]
		PnoVedomost = 1204,
		[Description("ППЭ-12-04-МАШ (ГВЭ-9)")]
		Pno10Vedomost = 1210,
		[Description("ППЭ-12-04-МАШ (ГВЭ-11)")]
		Pno11Vedomost = 1211,
		[Description("ППЭ-18-МАШ (А)")]
		Mash18A = 1818,
		[Description("ППЭ-05-02-К")]
		Web = 522,
		[Description("ППЭ-05-02-Г")]
		Oral = 523,
		[Description("ППЭ-05-02-В")]
		Var5 = 524,
		[Description("ППЭ-12-02 (резерв)")]
		FirstReserve = 1202,
		[Description("ППЭ-12-02 (замена)")]
		Zamena = 1220,
		[Description("ППЭ-12-03 (доп. замена)")]
		DopZamena = 1203,
		[Description("ППЭ-12-03 (доп. замена ЕГЭ)")]
		DopZamenaEge2022_2 = 1223,
		[Description("ППЭ-12-03 (доп. замена ВО)")]
		DopZamenaVo = 1233,
		[Description("Готовность к сканированию")]
		ScanTechReady = 9001,
		[Description("Завершение сканирования")]
		ScanEnd = 9002,
		[Description("Завершение сканирования в приложении")]
		ScanEndViaApp = 9003
	}
}
