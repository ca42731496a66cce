/*
 * Single-method contract for objects that refresh a free-space display on request.
 */
namespace Evvetia.Print.Client.Core.Wizard;

public interface IFreeSpaceRefresh
{
    void RefreshFreeSpace();
}
