using Evvetia.Common.Helper;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Evvetia.Print.Client.Core.Services.EvvetiaManager;

/// <summary>
/// Сервис работы с Кимом
/// </summary>
public interface IEvvetiaManager
{
    /// <summary>
    /// Выдает коллекцию Ким
    /// </summary>
    /// <param name="evvetiaOnDisk">следующие КИМ в очереди печати, которые уже находятся на диске</param>
    /// <returns></returns>
    List<string> GetKims(List<string> evvetiaOnDisk);

    /// <summary>
    /// Очищает перед печатью
    /// </summary>
    void ReadAllKims(EventHandleLock lockMeEvent,EventHandleLock lockUiEvent, int count, CancellationTokenSource tokenSource, PrintQueue printQueue);

    /// <summary>
    /// Выдает КИМ в формате PDF
    /// </summary>
    /// <param name="data">файл Ким 0203</param>
    /// <param name="positionEvvetia">позиция драйвера</param>
    /// <param name="evvetiaNumber">Номер КИМ</param>
    /// <param name="blankRegistrationNumber">Регистрационный номер 0205</param>
    /// <returns>EVVETIA pdf (или усеченный pdf (10 страниц))</returns>
    byte[] GetPdfEvvetia(byte[] data, int positionEvvetia, string evvetiaNumber, out string blankRegistrationNumber);

    /// <summary>
    /// Строка QR ЭМ0205
    /// </summary>
    /// <param name="number">номер бланка</param>
    /// <param name="barcodeC">Округ, регион, код пункта проводения экзамена, код экзамена, предмет, вариант</param>
    /// <param name="timeGeneration">Время создания QR-кода</param>
    /// <param name="computerUniqueHash">Уникальный код компьютера (основан на аппаратных ключах, таких как процессор, мат. плата, оперативная память, CPUID, BIOS)</param>
    /// <returns></returns>
    string GetBlankQrData(string number, string barcodeC, DateTime timeGeneration,
        string computerUniqueHash);

    /// <summary>
    /// Формат Routing- квитанции
    /// </summary>
    /// <param name="evvetiaNumber">Номер КИМ</param>
    /// <param name="variantGuid">ID примененного варианта</param>
    /// <returns></returns>
    string GetPrintOrderName(string evvetiaNumber, Guid variantGuid);

    /// <summary>
    /// Выдает первую страницу КИМа по коду предмета
    /// </summary>
    /// <param name="subjectCode">код предмета</param>
    /// <returns>версия pdf для печати</returns>
    byte[] GetPdfTestPageByCode(int subjectCode);

    /// <summary>
    /// Есть ли доступные КИМ для печати
    /// </summary>
    /// <returns></returns>
    bool CanPrint();
}
