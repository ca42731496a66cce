/*
 * Events announce a change of full package, a change of source type with its file name, and
 * whether scanning is allowed, each with a matching On method.
 */
using System;
using Evvetia.Print.Datasource.Enum;

namespace Evvetia.Print.Client.Core.Common
{
	public interface IApplicationMessage
	{
		event Action<string> ChangedFullPackage;

		event Action<SourceType, string> ChangedSourceType;

		event Action<bool> ChangedIsScanAllowed;

		void OnFullPackageChange(string fileName);

		void OnSourceTypeChange(SourceType sourceType, string fileName);

		void OnChangedIsScanAllowed(bool isAllowed);
	}
}
