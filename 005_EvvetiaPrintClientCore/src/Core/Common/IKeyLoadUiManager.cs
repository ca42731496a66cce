/*
 * Whether to show ShowKeyByPwdLink, plus a description text for display.
 */
namespace Evvetia.Print.Client.Core.Core.Common
{
	public interface IKeyLoadUiManager
    {
        bool ShowKeyByPwdLink { get; }

        string Description { get; }
	}
}
