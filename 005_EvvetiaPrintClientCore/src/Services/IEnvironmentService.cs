using System;

namespace Evvetia.Print.Client.Core.Services;

/// <summary>
/// Описавет сервис окружения
/// </summary>
public interface IEnvironmentService
{
    /// <summary>
    /// Запускает процесс с обработкой ошибок
    /// </summary>
    void SingleRun();

    /// <summary>
    /// Устанавливает культуру работы приложения
    /// </summary>
    void SetCulture();

    /// <summary>
    /// Выполняет загрузку строк из именованных ресурсов
    /// </summary>
    void Build();

    /// <summary>
    /// Флаг, показывает, выполняется ли длительный процесс, для того, чтобы его отменить
    /// пользователем или вызывающей стороной.
    /// </summary>
    bool Cancel { get; set; }

    /// <summary>
    /// Выполняется всегда, независимо выбран ли дисковод или USB носитель
    /// </summary>
    /// <param name="action">Вызов</param>
    void ModificationCdRom(Action<bool> action);

    /// <summary>
    /// Выполняется только при выборе USB носителя
    /// </summary>
    /// <param name="action">Строка подключения, Есть ли после Port Port</param>
    void VolumeChange(Action<string, bool> action);


    /// <summary>
    /// Выполняет задачу в фоновом потоке, освобождает текущий поток
    /// и отображает диалоги на GUI потоке.
    /// </summary>
    /// <param name="action">Вызывающая сторона</param>
    void AsyncRun(Action action);
    /// <summary>
    /// The TypeTask overload picks the kind of thread; the overload without it leaves the choice to
    /// the implementation.
    /// </summary>
    void AsyncRun(Action action, TypeTask type);
    /// <summary>
    /// Save counterparts of AsyncRun, with and without an explicit TypeTask.
    /// </summary>
    void AsyncSave(Action action, TypeTask type);
    void AsyncSave(Action action);
}

/// <summary>
/// Тип потока
/// </summary>
public enum TypeTask
{
    /// <summary>
    /// QuickTask, LongTask and Critical have values 0, 1 and 2, in declaration order.
    /// </summary>
    QuickTask,
    LongTask,
    Critical
}
