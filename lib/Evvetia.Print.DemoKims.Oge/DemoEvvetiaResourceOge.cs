namespace Evvetia.Print.DemoKims.Oge
{
	/// <summary>
	/// Сборка демонстрационных материалов ОГЭ: файлы лежат в ней встроенными ресурсами
	/// (Evvetia.Print.DemoKims.Oge.&lt;имя файла&gt;).
	/// </summary>
	public static class DemoEvvetiaResourceOge
	{
	}
}
