using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Evvetia.Print.Client.Oge.Properties
{
    /// <summary>
    /// Строковые ресурсы станции ОГЭ: шаблоны протоколов и тексты экранов ядра
    /// (Program передаёт этот ResourceManager ресурсам ядра).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager =>
            resourceMan ?? (resourceMan = new ResourceManager("Evvetia.Print.Client.Oge.Properties.Resources", typeof(Resources).Assembly));

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture { get; set; }

        /// <summary>Шаблон формы ППЭ-01-01 (BaseBuilder.CreateProtocol).</summary>
        internal static string Protocol0101 => ResourceManager.GetString("Protocol0101", Culture);

        /// <summary>Шаблон формы ППЭ-23.</summary>
        internal static string Protocol23 => ResourceManager.GetString("Protocol23", Culture);

        /// <summary>Шаблон формы ППЭ-23-01.</summary>
        internal static string Protocol2301 => ResourceManager.GetString("Protocol2301", Culture);
    }
}
