using System;

namespace Evvetia.Common.Entitis
{
	/// <summary>
	/// Приложение: извещает подписчиков о завершении работы.
	/// </summary>
	public interface IApp
	{
		event Action OnExit;

		void Exit();
	}
}
