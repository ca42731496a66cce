using System;

namespace Evvetia.Print.Client.Core.Services;

/// <summary>
/// Сервис, проверяет доступ к интернету в процессе работы приложения
/// </summary>
public interface IPingService
{
    /// <summary>
    /// Останавливает проверку интернета
    /// </summary>
    void Kill();

    /// <summary>
    /// Старт проверки интернета
    /// </summary>
    void Run();

    /// <summary>
    /// Подключаем обработчик при изменении 
    /// состояния интернета по событию.
    /// </summary>
    event Action OnKill;

    /// <summary>
    /// Проверяет соединение с интернетом.
    /// </summary>
    /// <returns>true- есть, false- нету</returns>
    bool DetectInternet();
}
