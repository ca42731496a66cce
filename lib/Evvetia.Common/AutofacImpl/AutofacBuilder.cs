using System;
using Autofac;
using CommonServiceLocator;

namespace Evvetia.Common.AutofacImpl
{
	/// <summary>
	/// Контейнер Autofac приложения. Регистрации добавляются обработчиками <see cref="OnInit"/>
	/// до вызова <see cref="Init"/>; после него тот же контейнер отвечает и через ServiceLocator.Current.
	/// </summary>
	public static class AutofacBuilder
	{
		private static IContainer _container;

		public static event Action<ContainerBuilder> OnInit;

		public static void Init()
		{
			var builder = new ContainerBuilder();
			OnInit?.Invoke(builder);
			_container = builder.Build();
			var locator = new AutofacServiceLocator(_container);
			ServiceLocator.SetLocatorProvider(() => locator);
		}

		public static T Get<T>()
		{
			return Container.Resolve<T>();
		}

		public static bool IsRegistered<T>()
		{
			return _container != null && _container.IsRegistered<T>();
		}

		private static IContainer Container =>
			_container ?? throw new InvalidOperationException("Контейнер не создан: AutofacBuilder.Init не вызван");
	}
}
