namespace Evvetia.Print.Client.Core.Wizard.Dialogs;

/// <summary>
/// Процессы в фоновом потоке
/// </summary>
public enum SuccessState
{
    /// <summary>
    /// Удачно
    /// </summary>
    Success,

    /// <summary>
    /// Ошибка
    /// </summary>
    Error,

    /// <summary>
    /// Неопределено
    /// </summary>
    None
}
