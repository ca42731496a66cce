namespace Evvetia.Print.Client.Core.Wizard;

/// <summary>
/// Активизация доступа к настройкам приложения
/// </summary>
public interface IAccessSettings
{
    /// <summary>
    /// On enables settings access, and Of disables it.
    /// </summary>
    void On();

    void Of();
}
