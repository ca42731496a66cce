/*
 * Caption and description strings supplied by an implementation for display.
 */
using Evvetia.Print.Client.Core.Common;

namespace Evvetia.Print.Client.Core.Core.Common
{
    public interface IAdditionalPrintUiManager
	{
		string Caption { get; }

		string Description { get; }
	}
}
