using System;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Print.Client.Core.Core.Loggers;

namespace Evvetia.Print.Client.Core.Wizard.Configuration;

/// <summary>
/// Конфигуратор настроек: the printer (the same single instance as IPrinterConfiguration), the
/// drives the materials are read from and the application's main window.
/// </summary>
public class Configurator : IConfigurator
{
    public Configurator(IPrinterConfiguration printer)
    {
        Printer = printer;
    }

    public IPrinterConfiguration Printer { get; }
    public CdRomConfiguration CdRom { get; } = new CdRomConfiguration();
    public ApplicationConfiguration Application { get; } = new ApplicationConfiguration();
}

/// <summary>
/// The drives chosen for reading the materials; null clears the choice.
/// </summary>
public class CdRomConfiguration
{
    public string[] CdRomNames { get; private set; } = new string[0];

    public void SetCdRom(string[] names)
    {
        CdRomNames = names ?? new string[0];
    }
}

/// <summary>
/// The main window, owner of the dialogs shown from services.
/// </summary>
public class ApplicationConfiguration
{
    public Control Owner { get; set; }
}

/// <summary>
/// The chosen printer is not installed on this computer.
/// </summary>
public class PrinterUnavailableException : Exception
{
    public PrinterUnavailableException(string message)
        : base(message)
    {
    }
}

/// <summary>
/// Конфигурация принтера: the printer is stored in the current exam.
/// </summary>
public class PrinterConfiguration : IPrinterConfiguration
{
    private string _printer;

    public string GetPrinter()
    {
        return Events.GetExamInfo()?.SelectedPrinter ?? _printer;
    }

    public void SetPrinter(string printerName)
    {
        SetPrinter(printerName, false);
    }

    public void SetPrinter(string printerName, bool removeTestPrint)
    {
        IsPrinterChange = _printer != null && _printer != printerName;
        if (removeTestPrint && _printer != null && _printer != printerName)
        {
            Events.RemovePrintedDocument(ActionEnum.Print_TestPage, _printer);
        }

        _printer = printerName;
        var exam = Events.GetExamInfo();
        if (exam != null && exam.SelectedPrinter != printerName)
        {
            exam.SelectedPrinter = printerName;
            Events.SaveAuditoriumInfo(exam);
        }
    }

    /// <summary>
    /// Throws <see cref="PrinterUnavailableException"/> when the printer is not installed.
    /// </summary>
    public string GetPrinter(bool saveCurrent)
    {
        var printer = GetPrinter();
        if (string.IsNullOrEmpty(printer) || !PrinterSettings.InstalledPrinters.Cast<string>().Contains(printer))
        {
            throw new PrinterUnavailableException($"Принтер {printer} недоступен");
        }

        if (saveCurrent)
        {
            SetPrinter(printer);
        }

        return printer;
    }

    public bool IsRangeTestPrinted => Events.GetPrintedDocument(ActionEnum.Print_TestRangePage, GetPrinter())?.IsSuccess == true;
    public bool IsPrinterSelected => !string.IsNullOrEmpty(GetPrinter());
    public bool IsTestPrintCompleted => Events.GetPrintedDocument(ActionEnum.Print_TestPage, GetPrinter())?.IsSuccess == true;
    public bool IsTechProtokolPrinted => Events.GetExamInfo()?.ProtocolPrinted == true;
    public bool IsTechProtokolSaved => Events.Get(ActionEnum.Protocol_DownLoaded) != null;
    public bool IsPrinterChange { get; set; }
}
