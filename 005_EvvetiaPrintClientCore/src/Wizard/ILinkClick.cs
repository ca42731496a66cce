namespace Evvetia.Print.Client.Core.Wizard;

/// <summary>
/// Интерфейс перехода и дальнейшего использования настроек приложением
/// </summary>
public interface ILinkClick
{
    /// <summary>
    /// Handles the link that switches to the settings.
    /// </summary>
    void ChangeSettingsClick();
}
