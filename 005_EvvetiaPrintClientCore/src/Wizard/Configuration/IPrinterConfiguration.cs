/*
 * Reads and sets the selected printer and exposes flags for the wizard's printer checks. Of those
 * flags, only IsPrinterChange can be set by callers.
 */
using Evvetia.Crypto.Interfaces;

namespace Evvetia.Print.Client.Core.Wizard.Configuration;

/// <summary>
/// Конфигурация принтера
/// </summary>
public interface IPrinterConfiguration
{
    string GetPrinter();
    void SetPrinter(string printerName);
    void SetPrinter(string printerName, bool removeTestPrint);
    string GetPrinter(bool saveCurrent);
    bool IsRangeTestPrinted { get; }
    bool IsPrinterSelected { get; }
    bool IsTestPrintCompleted { get; }
    bool IsTechProtokolPrinted { get; }
    bool IsTechProtokolSaved { get; }
    bool IsPrinterChange { get; set; }
}
