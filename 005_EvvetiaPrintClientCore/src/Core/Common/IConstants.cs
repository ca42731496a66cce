/*
 * Exposes one string: the subfolder name used for full packages.
 */
namespace Evvetia.Print.Client.Core.Core.Common
{
	public interface IConstants
    {
        string SubdirFullpackageFolderName { get; }
    }
}
