using System;
using System.Collections.Generic;
using System.ComponentModel;
using Evvetia.Entities;
using Evvetia.Entities.Entity;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Client.Core.Interfaces.Reports;

namespace Evvetia.Print.Client.Core.Services;

/// <summary>
/// Сервис работы с принтером
/// </summary>
public interface IPrinterService
{
    /// <summary>
    /// Для печати стартового протокола
    /// </summary>
    IProtocol0101Source Protocol0101Source { get; }

    /// <summary>
    /// Для печати протокола организатора
    /// </summary>
    IProtocol23Source Protocol23Source { get; }

    /// <summary>
    /// Для печати протокола о совершении признания удачной печати по требованию экзаменуемого
    /// </summary>
    IProtocol2301Source Protocol2301Source { get; }

    /// <summary>
    /// Для работы мастера, отчет тестовой печати
    /// </summary>
    PrintedDocument GetTestPrintStatistics();

    /// <summary>
    /// Событие срабатывает, при возникновении ошибки в процессе тестовой печати
    /// </summary>
    event Action<string> OnTestPrintError;

    /// <summary>
    /// Срабатывает при успешной печати тестового КИМ
    /// </summary>
    event Action<PrintDocumentInfo, bool> OnTestPrintSuccess;

    /// <summary>
    /// Событие срабатывает, при возникновении ошибки в процессе печати диапазонной страницы
    /// </summary>
    event Action<string> OnPrintRangeError;

    /// <summary>
    /// Срабатывает при успешной печати диапазонной страницы
    /// </summary>
    event Action<PrintDocumentInfo, bool> OnPrintRangeSuccess;

    /// <summary>
    /// Событие срабатывает, при возникновении ошибки в процессе печати технического протокола
    /// </summary>
    event Action<string> OnTechProtokolPrintError;

    /// <summary>
    /// Срабатывает при успешной печати техничесмкого протокола
    /// </summary>
    event Action<PrintDocumentInfo, bool> OnTechProtokolPrintSuccess;

    /// <summary>
    /// Событие срабатывает, при возникновении ошибки в процессе печати КИМ
    /// </summary>
    event Action<string> OnEvvetiaProtokolPrintError;

    /// <summary>
    /// Срабатывает при успешной печати КИМ
    /// </summary>
    event Action<PrintDocumentInfo, bool> OnEvvetiaProtokolPrintSuccess;

    /// <summary>
    /// Выдает коллекцию имен локальных принтеров
    /// </summary>
    /// <returns>"printer 1"</returns>
    List<string /*local printer name*/ > GetLocalPrinters();

    /// <summary>
    /// Устанавливаем флаг для печати технического протокола при завершении работы помощника
    /// </summary>
    void MarkTechReadyProtokolNeeded();

    /// <summary>
    /// Метод загрузки статистики по печати протокола; вызывается при открытии окна
    /// печати протоколов
    /// </summary>
    /// <returns></returns>
    PrintedDocument GetProtokolPrintStatistics();

    /// <summary>
    /// Метод загрузки статистики по сохранению протокола на флешку;
    /// вызывается при открытии окна печати протоколов
    /// </summary>
    /// <returns></returns>
    PrintedDocument GetProtokolSaveStatistics();

    /// <summary>
    /// Печать прокотокола
    /// </summary>
    /// <returns></returns>
    bool PrintTechReadyProtocol();

    /// <summary>
    /// Метод загрузки статистики по печати краев диапазона
    /// </summary>
    /// <returns></returns>
    PrintedDocument GetRangePrintStatistics();

    /// <summary>
    /// Отправка тестового задания на печать print
    /// </summary>
    /// <returns></returns>
    bool TryTestPrint();

    /// <summary>
    /// Напечатать краевые страницы
    /// </summary>
    /// <param name="printRangePage">листы, которые нужно печатать</param>
    /// <returns>удачно?</returns>
    bool TryTestRange(byte[] printRangePage);

    /// <summary>
    /// Метод загрузки статистики по печати КИМов, вызывается при открытии окна с печатью КИМов
    /// </summary>
    /// <returns></returns>
    List<PrintDocumentInfo> GetPrintEvvetiaStatistics();

    /// <summary>
    /// Печать протокола КИМа
    /// </summary>
    void PrintEvvetiaProtocol();


    /// <summary>
    /// Проверяет является данный принтер локальным или сетевым
    /// </summary>
    /// <param name="printerName"></param>
    /// <returns>Истина- локальный, Ложь- сетевой</returns>
    bool CheckPrinterIsLocal(string printerName);

    /// <summary>
    /// Сообщеление ожидания
    /// </summary>
    string MessageWait { get; }

    /// <summary>
    /// Очищает результат печати диапазонной страницы
    /// </summary>
    void ClearPrintRangeStatistics();

    /// <summary>
    /// Очищает результат печати протокола
    /// </summary>
    void ClearPrintProtokol();

    /// <summary>
    /// Очищает результат сохранения протокола на диск
    /// </summary>
    void ClearTechReadyProtocolSaved();

    /// <summary>
    /// Печать калибровочной страницы
    /// </summary>
    void PrintCalibrationSheet();
}

/// <summary>
/// Status and help 
/// http://msdn.microsoft.com/en-gb/library/aa394363.aspx 
/// </summary>
public enum WmiAvailability
{
    /// <summary>
    /// Numeric values match the WMI Availability codes, so the numbers must not be renumbered.
    /// </summary>
    Undefined = 0,
    Other = 1,
    Unknown = 2,
    Running = 3,
    Warning = 4,
    InTest = 5,
    NotApplicable = 6,
    PowerOff = 7,
    OffLine = 8,
    OffDuty = 9,
    Degraded = 10,
    NotInstalled = 11,
    InstallError = 12,
    PowerSaveUnknown = 13,
    PowerSaveLowPower = 14,
    PowerSaveStandBy = 15,
    PowerCycle = 16,
    PowerSaveWarning = 17
}

/// <summary>
/// Values 0 to 25 run in sequence; Spooling sits outside that run and cannot be used as an index or
/// range bound.
/// </summary>
public enum WmiPrinterState
{
    Unknown = 0,
    Paused = 1,
    PrintError = 2,
    PendingDeletion = 3,
    PaperJam = 4,
    PaperOut = 5,
    ManualFeed = 6,
    PaperProblem = 7,
    Offline = 8,
    IoActive = 9,
    Busy = 10,
    Printing = 11,
    OutputBinFull = 12,
    NotAvailable = 13,
    Waiting = 14,
    Processing = 15,
    Initialization = 16,
    WarmingUp = 17,
    TonerLow = 18,
    NoToner = 19,
    PagePunt = 20,
    UserInterventionRequired = 21,
    OutOfMemory = 22,
    DoorOpen = 23,
    ServerUnknown = 24,
    PowerSave = 25,

    /// <summary>
    /// Буферизация
    /// </summary>
    [Description("Буферизация")]
    Spooling = 0x00004400
}

/// <summary>
/// Values match the WMI DetectedErrorState codes; NoError is 3, not 0.
/// </summary>
public enum WmiDetectedErrorState
{
    Undefined = 0,
    Unknown = 1,
    Other = 2,
    NoError = 3,
    LowPaper = 4,
    NoPaper = 5,
    LowToner = 6,
    NoToner = 7,
    DoorOpen = 8,
    Jammed = 9,
    Offline = 10,
    ServiceRequested = 11,
    OutputBinFull = 12
}

/// <summary>
///     http://msdn.microsoft.com/en-gb/library/aa394364.aspx
/// </summary>
public enum WmiExtendedDetectedErrorState
{
    /// <summary>
    /// The extended codes are shifted against WmiDetectedErrorState (NoError here is 2), so the two
    /// enums cannot be cast into each other.
    /// </summary>
    Unknown = 0,
    Other = 1,
    NoError = 2,
    LowPaper = 3,
    NoPaper = 4,
    LowToner = 5,
    NoToner = 6,
    DoorOpen = 7,
    Jam = 8,
    ServiceRequested = 9,
    OutputBinFull = 10,
    PaperProblem = 11,
    CannotPrintPage = 12,
    UserInterventionRequired = 13,
    OutOfMemory = 14,
    ServerUnknown = 15
}

/// <summary>
///     http://msdn.microsoft.com/en-gb/library/aa394360.aspx
/// </summary>
public enum WmiExtendedPrinterStatus
{
    /// <summary>
    /// Values match the WMI codes; values 0 to 7 share names with WmiPrinterStatus.
    /// </summary>
    Undefined = 0,
    Other = 1,
    Unknown = 2,
    Idle = 3,
    Printing = 4,
    WarmUp = 5,
    StoppedPrinting = 6,
    Offline = 7,
    Paused = 8,
    GeneralError = 9,
    Busy = 10,
    NotAvailable = 11,
    Waiting = 12,
    Processing = 13,
    Initialization = 14,
    PowerSave = 15,
    PendingDeletion = 16,
    IoActive = 17,
    ManualFeed = 18
}

/// <summary>
/// http://msdn.microsoft.com/en-gb/library/aa394363.aspx
/// </summary>
public enum WmiPrinterStatus
{
    /// <summary>
    /// A subset of WmiExtendedPrinterStatus with the same numbers for 0 to 7.
    /// </summary>
    Undefined = 0,
    Other = 1,
    Unknown = 2,
    Idle = 3,
    Printing = 4,
    WarmUp = 5,
    StoppedPrinting = 6,
    OffLine = 7
}
