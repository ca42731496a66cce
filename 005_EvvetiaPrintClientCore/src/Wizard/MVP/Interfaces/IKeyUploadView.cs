/*
 * Wizard view for key upload. Status, auditorium, printer section and print date are refreshed
 * through it, and it raises auditorium-code changes and test-print requests.
 */
using Evvetia.Common.MVP.Wizard;
using Evvetia.ValidationMessage;
using System;

namespace Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;


public interface IKeyUploadView : IWizardView
{
    void RefreshKeyUploadStatus();
    void RefreshAuditorium(Datasource.Data.ExamInfo examInfo);
    void RefreshPrinterSection(string printerName, bool existPrinter);
    void SetPrintDateText(DateTime date);
    void RefreshEnableAuditoriumCode();

    void SetKeyByPwdVisibility(bool visible);

    event Action<int> OnAuditoriumCodeChanged;
    event Action OnTestPrint;
    /// <summary>
    /// Because this Func event returns a value, with several subscribers the caller gets only the
    /// last one's EvvetiaValidatorMessage.
    /// </summary>
    event Func<byte[], string, EvvetiaValidatorMessage> OnCheckPassword;
}
