namespace Evvetia.Print.Client.Core.Wizard.Dialogs;

/// <summary>
/// Инициализация панели
/// </summary>
public interface IPanelSub
{
    /// <summary>
    /// Скрывает панель
    /// </summary>
    void HidePanel();

    /// <summary>
    /// Заполняет комбобокс принтеров
    /// </summary>
    string SelectPrinter { get; set; }
}
