using Evvetia.Common.MVP.Wizard;
using Evvetia.Crypto.Interfaces;
using Evvetia.Print.Client.Core.AppEventArgs;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Datasource.Data;
using Scanner.Engine.Dto;
using System;
using System.Collections.Generic;

namespace Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;

/// <summary>
/// Интерфейс главного представления
/// </summary>
public interface ICheckRequirementsView : IWizardView
{
    /// <summary>
    /// При клике на проверку принтера
    /// </summary>
    event Action OnCheckPrinter;

    /// <summary>
    /// При клике на проверку CD-ROM
    /// </summary>
    event Action OnCheckCdRom;

    /// <summary>
    /// При клике на проверку токена
    /// </summary>
    event Action OnTestCrypto;

    /// <summary>
    /// При клике на проверку диапазонной страницы
    /// </summary>
    event Action OnTestRange;

    /// <summary>
    /// При клике на проверку тестовой страницы
    /// </summary>
    event Action OnTestPrint;

    /// <summary>
    /// При клике на проверку печати протокола
    /// </summary>
    event Action OnProtokolPrint;

    /// <summary>
    /// При клике на проверку сохранения протокола
    /// </summary>
    event Action OnProtokolSave;

    /// <summary>
    /// При клике на проверку синхронизации
    /// </summary>
    event Action<bool> OnSystemDateStateChange;

    /// <summary>
    /// Запускает тикер обновления состояний процессов
    /// </summary>
    void RunTicker();

    /// <summary>
    /// Событие срабатывает при смене принтера
    /// </summary>
    event Action<string> OnPrinterChanged;

    /// <summary>
    /// Контейнера
    /// </summary>
    event Action<ICspProvider> OnContainerChanded;

    /// <summary>
    /// Выбор компакт диска
    /// </summary>
    event Action<string /*drive*/> OnSelectCdRom;

    /// <summary>
    /// Событие срабатывает при необходимости обновить список принтеров
    /// </summary>
    event Action OnReBindPrinters;

    /// <summary>
    /// Проверяет ошибки при печати
    /// </summary>
    void OnPrintError();

    /// <summary>
    /// Событие срабатывает при необходимости обновить список контейнеров провайдера Сoncat
    /// </summary>
    event Action<bool> OnReBindCrypto;


    /// <summary>
    /// Each OnRefresh event asks the presenter to recompute one check, matching a RefreshXxxState
    /// method below.
    /// </summary>
    event Action OnRefreshPrinterState;
    event Action OnRefreshCdRomState;
    event Action OnRefreshCryptoState;
    event Action OnRefreshRangeTestState;
    event Action OnRefreshTestPrintState;
    event Action OnRefreshPrintProtokolState;
    event Action OnRefreshSaveProtokolState;
    event Action OnRefreshSystemDateState;
    event Action OnCdRomSelect;
    event Action OnLoadFullPackage;
    event Action OnRefreshFullPackageState;
    /// <summary>
    /// RefreshAllStates re-runs every check; the single-check methods update one row each.
    /// </summary>
    void RefreshAllStates();
    void RefreshPrinterState();
    void RefreshCryptoState(bool update);
    void RefreshCdRomState(List<string> items);
    void RefreshRangeTestState(PrintedDocument print);
    void RefreshTestPrintState(PrintedDocument print);
    void RefreshPrintProtokolState(PrintedDocument print);
    void RefreshSaveProtokolState(PrintedDocument print);
    void RefreshSystemDateState(ExamInfo examInfo);
    void RefresListeningState(ExamInfo ei);

    /// <summary>
    /// Привязывает список принтеров в качестве входного параметра
    /// </summary>
    /// <param name="items"></param>
    void BindPrinters(List<string> items);

    /// <summary>
    /// Выдает результат проверки печати диапазонной страницы
    /// </summary>
    /// <param name="info"></param>
    /// <param name="checkPrintRange"></param>
    /// <returns>Удовлетворяет ли результат печати</returns>
    bool CheckTestRangeResult(PrintDocumentInfo info, byte[] checkPrintRange);

    /// <summary>
    /// Проверяет печатны тестовой страницы
    /// </summary>
    /// <param name="info">Информация по печати</param>
    /// <returns>Удовлетворяет</returns>
    bool CheckTestPageResult(PrintDocumentInfo info);

    /// <summary>
    /// Устанавливает состояние CD-ROM дисковода на фоновом потоке
    /// </summary>
    /// <param name="success"></param>
    /// <param name="cdRom"></param>
    void SetCdRom(SuccessState success, string cdRom);

    /// <summary>
    /// Запоняет выбранным значением состояния
    /// </summary>
    /// <param name="state"></param>
    /// <param name="cdRom"></param>
    void SetCdRomState(CdRomState state, string cdRom);

    /// <summary>
    /// Запускает тикер для получения состояния принтера подключенного к сети
    /// </summary>
    void RunTickerAsync();


    /// <summary>
    /// message is optional; when it is null, only the state image changes.
    /// </summary>
    void SwitchFullPackageToState(ImageType state, string message = null);
    void SetCdRomEnable(bool enable);
    void SetFullPackageEnable(bool enable);
    /// <summary>
    /// The arguments are the enabled flag, the volume and the device name for the listening check.
    /// </summary>
    event Action<bool, float, string> OnListeningStateChange;
    event Action OnRefreshListeningState;
    void SetListeningEnable(bool enable);
    void ChangeCryptoState(ImageType state);
    void RefreshVerification();
    void StopTicker();
    void ResetState();
    void SetScanningEnable(bool enable);
    /// <summary>
    /// True when every check required for moving on has passed.
    /// </summary>
    bool CompleteAllState();
    event Action<ScannerChangedEventArgs> OnScannerChanged;
    event Action<string> OnTestScan;
    /// <summary>
    /// breakByUser separates a user cancel from a print failure.
    /// </summary>
    void CheckProtokolResult(bool breakByUser);
    event Action<bool> OnCertificatePackageChanged;
    event Action OnShowCertPackage;
    event Action OnUploadCertPackge;
    /// <summary>
    /// The state of the certificate package is shown from the exam check list together with the
    /// package itself.
    /// </summary>
    void SetCertificatePackageState(ExamCheckList chkList,
                                    CertPackage certPackage);
    void RefreshFreeSpace();
    void SetScannerCheckList(ExamCheckList checkList);
    void SetScannerState(ScannerInfo scanInfo,List<string> scanners);
}
