namespace Evvetia.Common.AutofacImpl
{
	/// <summary>
	/// Метка: класс регистрируется в контейнере как он сам (<see cref="AutoRegistryExtension.AutoRegistry"/>).
	/// </summary>
	public interface IAutoRegystry
	{
	}

	/// <summary>
	/// Метка: класс регистрируется в контейнере как <typeparamref name="T"/>.
	/// </summary>
	public interface IAutoRegystry<T>
	{
	}
}
