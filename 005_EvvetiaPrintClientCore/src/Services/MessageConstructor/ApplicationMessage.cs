using System;
using Evvetia.Print.Client.Core.Common;
using Evvetia.Print.Datasource.Enum;

namespace Evvetia.Print.Client.Core.Services.MessageConstructor
{
	/// <summary>
	/// Passes changes of the full package, source type and scan permission to the listeners.
	/// </summary>
	public class ApplicationMessage : IApplicationMessage
	{
		public event Action<string> ChangedFullPackage;

		public event Action<SourceType, string> ChangedSourceType;

		public event Action<bool> ChangedIsScanAllowed;

		public void OnFullPackageChange(string fileName)
		{
			ChangedFullPackage?.Invoke(fileName);
		}

		public void OnSourceTypeChange(SourceType sourceType, string fileName)
		{
			ChangedSourceType?.Invoke(sourceType, fileName);
		}

		public void OnChangedIsScanAllowed(bool isAllowed)
		{
			ChangedIsScanAllowed?.Invoke(isAllowed);
		}
	}
}
