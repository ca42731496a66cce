/*
 * Gives access to printer, CD-ROM and application settings as three read-only properties.
 */
using Evvetia.Crypto.Interfaces;

namespace Evvetia.Print.Client.Core.Wizard.Configuration;

/// <summary>
/// Конфигуратор настроек
/// </summary>
public interface IConfigurator
{
    IPrinterConfiguration Printer { get; }
    CdRomConfiguration CdRom { get; }
    ApplicationConfiguration Application { get; }
}
