using System.Globalization;
using System.Resources;

namespace Evvetia.Print.Client.Core.Properties
{
	/// <summary>
	/// Strings of the core screens. The program may point <see cref="ResourceManager"/> at its own
	/// resources, so the screens show its wording.
	/// </summary>
	public class Resources
	{
		private static ResourceManager _resourceManager;

		public static ResourceManager ResourceManager
		{
			get => _resourceManager ?? (_resourceManager = new ResourceManager("Evvetia.Print.Client.Core.Properties.Resources", typeof(Resources).Assembly));
			set => _resourceManager = value;
		}

		public static CultureInfo Culture { get; set; }

		public static string AdditionalEvvetiaError => ResourceManager.GetString(nameof(AdditionalEvvetiaError), Culture);
	}
}
