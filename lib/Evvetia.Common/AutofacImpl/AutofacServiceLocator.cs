/*
 * Adapts an Autofac container to the CommonServiceLocator base class, which calls these two
 * overrides. AutofacBuilder.Init wraps its built container in this class and installs it as the
 * locator provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using CommonServiceLocator;

namespace Evvetia.Common.AutofacImpl
{
	/// <summary>
	/// Провайдер CommonServiceLocator поверх контейнера Autofac.
	/// </summary>
	public class AutofacServiceLocator : ServiceLocatorImplBase
	{
		private readonly IComponentContext _context;

		public AutofacServiceLocator(IComponentContext context)
		{
			_context = context ?? throw new ArgumentNullException(nameof(context));
		}

		protected override object DoGetInstance(Type serviceType, string key)
		{
			// A null key resolves the default registration of the type. Any other key resolves the
			// registration made under that name.
			return key == null ? _context.Resolve(serviceType) : _context.ResolveNamed(key, serviceType);
		}

		protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
		{
			var enumerableType = typeof(IEnumerable<>).MakeGenericType(serviceType);
			// Autofac returns every registration of the service when asked for IEnumerable<T>.
			// ToArray materialises the list once.
			return ((IEnumerable<object>)_context.Resolve(enumerableType)).ToArray();
		}
	}
}
