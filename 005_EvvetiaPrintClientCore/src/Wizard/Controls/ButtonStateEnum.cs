/*
 * Two button states numbered from 1, so the default value 0 names neither.
 */
namespace Evvetia.Print.Client.Core.Wizard.Controls;

public enum ButtonStateEnum
{
    Play=1,
    Paused=2,
}
