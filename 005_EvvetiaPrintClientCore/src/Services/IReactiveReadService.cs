using System;

namespace Evvetia.Print.Client.Core.Services;

/// <summary>
/// Сервис по чтению большого количества КИМ в памяти
/// </summary>
/// <typeparam name="T"></typeparam>
public interface IReactiveReadService<T> : IDisposable where T : class
{
    /// <summary>
    /// Выдает следующий считанный КИМ
    /// </summary>
    /// <returns></returns>
    T GetNextEvvetia();

    /// <summary>
    /// Просматривает следующий считанный КИМ без его удаления из коллекции
    /// </summary>
    /// <returns></returns>
    T PeekNextEvvetia();

    /// <summary>
    /// Информирует о текущем кол-ве элементов в буфере
    /// </summary>
    /// <returns></returns>
    int CountEvvetiaInQueue();

    /// <summary>
    ///  Добавляет элемент
    /// </summary>
    /// <param name="item"></param>
    void Add(T item);

    /// <summary>
    /// Запускает чтение КИМ в память
    /// </summary>
    /// <param name="count"></param>
    /// <remarks>Не зависимо от того, сколько скананеров проверки доступно, чтение запускаем</remarks>
    void Start(int count);

    /// <summary>
    /// Последовательное считывание КИМ из BD-R носителя
    /// </summary>
    void DoRead();

    /// <summary>
    /// Последовательное считывание КИМ из Disk- а, заранее созданного
    /// </summary>
    void DoReadFromDisk();

    /// <summary>
    /// Очищает коллекцию
    /// </summary>
    void Clear();

    /// <summary>
    /// Читает КИМ, если подпись нарушена, очищает корректный файл в папке on-disk
    /// </summary>
    /// <param name="evvetiaPath">Путь до файла</param>
    /// <returns>Ким</returns>
    DataEvvetia ReadEvvetia(string evvetiaPath);
}
