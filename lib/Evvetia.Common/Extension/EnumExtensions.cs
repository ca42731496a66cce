using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Evvetia.Extension
{
	public static class EnumExtensions
	{
		/// <summary>
		/// Текст атрибута [Description] значения перечисления (имя значения, если атрибута нет).
		/// </summary>
		public static string GetDescription(this System.Enum value)
		{
			return GetDescription(value, ", ");
		}

		/// <summary>
		/// Текст атрибута [Description]; для набора флагов, не совпадающего ни с одним значением,
		/// описания всех установленных флагов через <paramref name="separator"/>.
		/// </summary>
		public static string GetDescription(this System.Enum value, string separator)
		{
			if (value == null)
			{
				return string.Empty;
			}

			var type = value.GetType();
			var name = System.Enum.GetName(type, value);
			if (name != null)
			{
				return DescriptionOf(type, name);
			}

			if (type.GetCustomAttribute<FlagsAttribute>() != null)
			{
				var flags = System.Enum.GetValues(type).Cast<System.Enum>()
					.Where(f => Convert.ToUInt64(f) != 0 && IsSingleBit(Convert.ToUInt64(f)) && value.HasFlag(f))
					.Select(f => DescriptionOf(type, System.Enum.GetName(type, f)))
					.Distinct()
					.ToArray();
				if (flags.Length > 0)
				{
					return string.Join(separator, flags);
				}
			}

			return value.ToString();
		}

		private static bool IsSingleBit(ulong v) => (v & (v - 1)) == 0;

		private static string DescriptionOf(Type type, string name)
		{
			var attribute = type.GetField(name)?.GetCustomAttribute<DescriptionAttribute>();
			return attribute?.Description ?? name;
		}
	}
}
