using Evvetia.Common.MVP.Wizard;
using Evvetia.Crypto.Interfaces;
using Evvetia.Entities.Entity;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard.Controls;
using Evvetia.Print.Client.Core.Wizard.Enum;
using Evvetia.Print.Datasource.Data;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;


/// <summary>
/// Представление печати КИМа
/// </summary>
public interface IPrintEvvetiaView : IWizardView
{
    /// <summary>
    /// Raised when the user changes the print state; SwithPrintMode applies a state that comes from
    /// the presenter.
    /// </summary>
    event Action<PrintEvvetiaState> OnChangePrintState;
    event Action OnEndProcess;
    event Action OnDeleteDocumentFromPrinter;

    /// <summary>
    /// Задает состояние печати
    /// </summary>
    /// <param name="mode"></param>
    void SwithPrintMode(PrintEvvetiaState mode);

    /// <summary>
    /// Обновить информацию о количестве напечатанных задач
    /// </summary>
    void RefreshEvvetiaCounts();

    /// <summary>
    /// Привязка коллекции напечатанных КИМов
    /// </summary>
    /// <param name="printings">напечатанные объекты информации о печати</param>
    void BindPrintedItems(List<PrintDocumentInfo> printings);

    /// <summary>
    /// Проставляет новое значение прогресс бара
    /// </summary>
    /// <param name="count"></param>
    void SetProgressBar(int count);

    /// <summary>
    /// Пытается считать данные  с текущего CD-ROM диска
    /// </summary>
    /// <param name="evvetiaName">Без расширения pdf</param>
    DialogResult ReadEvvetiaFromCd(string evvetiaName = null);

    /// <summary>
    /// Кроссплатформенный запрос состояния печати КИМа
    /// </summary>
    PrintEvvetiaState PrintEvvetiaState { get; }

    /// <summary>
    /// Задает информацию о выполняющемся задании
    /// </summary>
    /// <param name="status"></param>
    void SetCurrentItemStatus(PrintDocumentInfo status);

    /// <summary>
    /// Требует подтверждения на продолжение печати
    /// </summary>
    /// <param name="message"></param>
    /// <param name="caption"></param>
    /// <returns></returns>
    bool AskToContinuePrint(string message, string caption);

    /// <summary>
    /// Asks for the token password and returns the user's choice.
    /// </summary>
    DialogResult ShowTokenPasswordAlert();
    CdRomUtils Utils { get; set; }
    void DisableControl(bool disable);

    /// <summary>
    /// Shown when the key does not fit the given EVVETIA and its header.
    /// </summary>
    DialogResult ErrorKeyToEvvetia(string evvetiaNumber, EvvetiaHeader evvetiaHeader);
    DialogResult ShowErrors(string title, string redText, string headerText, string text);

    /// <summary>
    /// Returns null when no dialog was shown; errorMessage and imgType are always set, because they
    /// are out parameters.
    /// </summary>
    DialogResult? CheckEvvetia(ExamInfo examInfo, DataEvvetia evvetia, out string errorMessage, out ImageType imgType);
    void OnEnableSettings();
    void PrinterNotFound(string message);

    /// <summary>
    /// Binds the reserve packages; ShowReservePackages toggles whether they can be seen.
    /// </summary>
    void InitPackages(ReservedPackage[] controls);
    void ShowReservePackages(bool visible);
}
