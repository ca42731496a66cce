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
			foreach (var type in LoadableTypes(assembly).Where(t => t.IsClass && !t.IsAbstract && !t.IsGenericTypeDefinition))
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

		/// <summary>
		/// Under Mono GetTypes fails once a struct laid out for Windows only (DeviceMode) has been
		/// refused; the other types still load.
		/// </summary>
		private static System.Collections.Generic.IEnumerable<System.Type> LoadableTypes(Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				return e.Types.Where(t => t != null);
			}
		}
	}
}
