using System.Linq;
using System.Reflection;
using Autofac;

namespace Evvetia.Common.AutofacImpl
{
	public static class AutoRegistryExtension
	{
		/// <summary>
		/// Регистрирует классы сборки, помеченные <see cref="IAutoRegystry"/> (как сам класс)
		/// и <see cref="IAutoRegystry{T}"/> (как T).
		/// </summary>
		public static void AutoRegistry(this ContainerBuilder builder, Assembly assembly)
		{
			foreach (var type in assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition))
			{
				if (typeof(IAutoRegystry).IsAssignableFrom(type))
				{
					builder.RegisterType(type).AsSelf();
				}

				foreach (var marker in type.GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IAutoRegystry<>)))
				{
					builder.RegisterType(type).As(marker.GetGenericArguments()[0]);
				}
			}
		}
	}
}
