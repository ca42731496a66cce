/*
 * Runs the printing step for exam documents. A background loop in Print takes entries from the
 * asynchronous read queue, checks and decrypts each one, has the manager build the printable data
 * and passes it to the print controller. View events, disc or volume changes and application exit
 * pause, resume or stop that loop. Print blocks on the shared _printerHandler, which a switch to
 * Printing or an exit releases. _newDisk and _sendToPrinter decide whether a pass takes a new
 * entry or works on the current one again. DisplayStep sets View.Utils and starts reading, and the
 * loop and the handlers read their counts from it.
 */
namespace Evvetia.Print.Client.Core.Wizard.MVP
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    using CommonServiceLocator;

    using Evvetia.Common.AutofacImpl;
    using Evvetia.Common.Entitis;
    using Evvetia.Common.Extensions;
    using Evvetia.Common.Helper;
    using Evvetia.Common.Infrastructure;
    using Evvetia.Common.Infrastructure.Enums;
    using Evvetia.Common.MVP.Wizard;
    using Evvetia.Common.Services;
    using Evvetia.Common.WMI;
    using Evvetia.Crypto.Interfaces.Entities;
    using Evvetia.Print.Client.Core.Common;
    using Evvetia.Print.Client.Core.Core.Common;
    using Evvetia.Print.Client.Core.Core.Loggers;
    using Evvetia.Print.Client.Core.Core.PrinterControllers;
    using Evvetia.Print.Client.Core.Services;
    using Evvetia.Print.Client.Core.Services.EvvetiaManager;
    using Evvetia.Print.Client.Core.Wizard.Configuration;
    using Evvetia.Print.Client.Core.Wizard.Controls;
    using Evvetia.Print.Client.Core.Wizard.Dialogs;
    using Evvetia.Print.Client.Core.Wizard.Enum;
    using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
    using Evvetia.Print.Datasource.Data;
    using Evvetia.Print.Datasource.Loggers;
    using Evvetia.Print.Datasource.Repository;
    using Evvetia.Extension;
    using EnumExtensions = Evvetia.Common.Extensions.EnumExtensions;

    /// <summary>
    /// Логика печати КИМов.
    /// </summary>
    public class PrintEvvetiaPresenter : PrintWizardPresenterBase<IPrintEvvetiaView>
    {
        /// <summary>
        /// Результаты чтения КИМов с диска.
        /// </summary>
        private static Dictionary<Guid, byte[]> _decriptedKims = new Dictionary<Guid, byte[]>();

        /// <summary>
        /// Ожидание возможности печати.
        /// </summary>
        private static EventHandleLock _printerHandler = new EventHandleLock();

        #region Fields

        /// <summary>
        /// Позиция бланка в кванториуме.
        /// </summary>
        private readonly Dictionary<string, int> _positionEvvetia = new Dictionary<string, int>(25);

        /// <summary>
        /// Сервис запросов к устройствам.
        /// </summary>
        private readonly IPrinterService _printerService;

        /// <summary>
        /// Реализация асинхронного чтения КИМов с диска.
        /// </summary>
        private readonly IReactiveReadService<DataEvvetia> _reactiveRead;

        /// <summary>
        /// Сервис работы с криптопровайдером.
        /// </summary>
        private readonly CryptoServiceCover _cryptoService;

        /// <summary>
        /// Контроллер печати КИМа
        /// </summary>
        private PrintEvvetiaController _printEvvetiaController;

        /// <summary>
        ///   Форма ожидания
        /// </summary>
        private WaitingForm _waiting;

        /// <summary>
        /// Runs the startup refresh begun in DisplayStep. Its OnComplete re-enables the view and
        /// closes the waiting form.
        /// </summary>
        private WorkerProcessor _startupProcessor;

        #endregion

        /// <summary>
        /// Set when the disc or USB volume holding the documents goes away. The next loop pass then
        /// takes a fresh entry from the queue even if the current one was not sent, and clears the
        /// flag.
        /// </summary>
        private bool _newDisk;

        /// <summary>
        /// The entry being worked on. It is first peeked from the queue and removed from it only
        /// once read successfully. Its position number, its record and the journal lines are all
        /// keyed by its EvvetiaName.
        /// </summary>
        private DataEvvetia _currentEvvetia;

        /// <summary>
        /// True when the previous entry is finished with, so the loop may take the next one. It
        /// starts true so that the first pass takes an entry. It is cleared as soon as an entry is
        /// taken, and set again on page done, after a document is sent, or when the loop gives up
        /// on an entry.
        /// </summary>
        private bool _sendToPrinter = true;

        /// <summary>
        /// Read in DisplayStep. It selects which device notification pauses printing: volume
        /// removal in USB mode, or a CD-ROM change otherwise.
        /// </summary>
        private bool _isUsb;

        /// <summary>
        /// Set only by OnExit. Each wait in Print is followed by a check of it, so the loop returns
        /// instead of printing.
        /// </summary>
        private bool isExit;

        #region Constructors

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="PrintEvvetiaPresenter"/>.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <param name="wizardType">Type of the wizard.</param>
        public PrintEvvetiaPresenter(Type form, WizardType wizardType)
            : base(form, wizardType)
        {
            _printerService = AutofacBuilder.Get<IPrinterService>();

            var environmentService = AutofacBuilder.Get<IEnvironmentService>();

            // A volume notification pauses printing only in USB mode and only on removal (flag
            // false). The device path must also equal one of the configured CD-ROM names once both
            // are normalized by Path.GetFullPath, so removing any other drive has no effect.
            environmentService.VolumeChange(
                (device, flag) =>
                    {
                        if (!flag && this._isUsb && AutofacBuilder.Get<IConfigurator>().CdRom.CdRomNames.Any(x => Path.GetFullPath(x) == Path.GetFullPath(device)))
                        {
                            // Pausing together with _newDisk makes the loop, once resumed, leave
                            // the current entry and take the next one from the queue.
                            this.View.SwithPrintMode(PrintEvvetiaState.Paused);
                            this._newDisk = true;
                        }
                    });

            // In disc mode the same pause follows a CD-ROM change that is reported with changed
            // false.
            environmentService.ModificationCdRom(
                changed =>
                {
                    if (!changed && !this._isUsb)
                    {
                        this.View.SwithPrintMode(PrintEvvetiaState.Paused);
                        this._newDisk = true;
                    }
                });

            // The crypto wrapper reports the token state through TryInitializeTokenContext. A
            // failed state leads to a password prompt, which can close the application.
            _cryptoService = new CryptoServiceCover(CurrentView);
            _cryptoService.TryInitializeTokenContext += _cryptoService_TryInitializeTokenContext;

            // Start, pause and break requests, end of processing and delete-from-printer requests
            // from the view reach this presenter only through these three subscriptions.
            View.OnChangePrintState += View_OnChangePrintState;

            View.OnEndProcess += TryPrintingComplete;

            View.OnDeleteDocumentFromPrinter += DeleteDocumentFromPrinter;

            _reactiveRead = AutofacBuilder.Get<IReactiveReadService<DataEvvetia>>();

            var app = AutofacBuilder.Get<IApp>();
            app.OnExit += OnExit;
            // Print starts on the pool at once, but its first WaitEvent keeps it idle until
            // printing is started or the application exits.
            TaskPool.WorkItem(Print);
        }

        /// <summary>
        /// Handles the <see cref="E:ChangePrintState" /> event.
        /// </summary>
        /// <param name="state">The state.</param>
        private void View_OnChangePrintState(PrintEvvetiaState state)
        {
            // Printing wakes the loop. Breaked and Paused only record the current entry's status
            // here, because the loop reads View.PrintEvvetiaState itself at its own checks.
            if (state == PrintEvvetiaState.Printing)
            {
                // Without a printer the controller stays null and the loop is not woken, so the
                // start has no effect.
                if (!this.InitPrintController())
                {
                    return;
                }

                int neededToPrintSum = View.Utils.NeededToPrintSum;
                // With nothing left to print, the loop is also left waiting.
                if (neededToPrintSum == 0)
                {
                    return;
                }

                Events.StartPrintTime = DateTime.Now.ToString("HH:mm");
                View.Utils.Refresh();

                View.SetProgressBar(neededToPrintSum);
                // Releases the WaitEvent in Print. Every start requested from the view goes
                // through this call.
                _printerHandler.Set();
            }
            else if (state == PrintEvvetiaState.Breaked)
            {
                Logger.LoggerState(this, "ViewOnOnBreakPrint () - ", true, "Печать прервана");
                if (CurrentHasRecord())
                {
                    var info = Events.GetPrintDocumentInfo(ActionEnum.PrintEvvetia, _currentEvvetia.EvvetiaName);
                    // An entry that ended in Error has its Printing image removed before it is
                    // logged and shown, so the list does not show it as still printing.
                    if (info.PrintDocumentStatus == PrintDocumentStatus.Error)
                    {
                        info.ImageType = ImageType.None;
                    }

                    Events.LogPrintDone(ActionEnum.PrintEvvetia, info);
                    View.SetCurrentItemStatus(info);

                    AutofacBuilder.Get<LoggerLournalRepository>().Add(
                        LoggerLournal.Set(ActionEnum.PrintIsBreaked, "Номер КИМ " + _currentEvvetia?.ToString()));
                }

                if (_printEvvetiaController != null)
                {
                    // Only Breaked stops the controller's print queue monitoring. Paused leaves a
                    // job that was already sent, and its monitoring, running.
                    _printEvvetiaController.BreakMonitorPrintQueue();
                }

                RefreshEvvetiaCounts();
            }
            else if (state == PrintEvvetiaState.Paused)
            {
                Logger.LoggerState(this, "ViewOnOnBreakPrint () - ", true, "Печать остановлена");
                if (CurrentHasRecord())
                {
                    var info = Events.GetPrintDocumentInfo(ActionEnum.PrintEvvetia, _currentEvvetia.EvvetiaName);
                    // Unlike Breaked, Paused does not log the entry as done or change its image.
                    // It only shows the stored record, if one is found.
                    if (info != null)
                    {
                        View.SetCurrentItemStatus(info);
                    }

                    AutofacBuilder.Get<LoggerLournalRepository>().Add(
                        LoggerLournal.Set(ActionEnum.PrintIsBreaked, "Номер КИМ " + this._currentEvvetia?.ToString()));
                }

                RefreshEvvetiaCounts();
            }
        }

        /// <summary>
        /// Whether the current document has a record. One only peeked from the queue has none yet;
        /// looking it up would create one and so count it as used, and no later reading would offer
        /// it again.
        /// </summary>
        private bool CurrentHasRecord()
        {
            return _currentEvvetia != null && Events.GetKimsProcessedExam().Contains(_currentEvvetia.EvvetiaName);
        }

        /// <summary>
        /// Обработчик выхода из приложения.
        /// </summary>
        private void OnExit()
        {
            // The order matters. isExit is set before the handle is released, so the woken loop
            // sees it at its check and returns instead of taking another entry.
            isExit = true;
            View.SwithPrintMode(PrintEvvetiaState.Breaked);
            _printerHandler.Set();
        }

        #endregion

        #region OverrideMethods

        /// <summary>
        /// Displays the step.
        /// </summary>
        public override void DisplayStep()
        {
            base.DisplayStep();

            // The controls stay disabled until the startup processor completes.
            View.DisableControl(true);

            // Read again on each display. The constructor's device handlers use it to choose which
            // notification pauses printing.
            _isUsb = Events.IsUsb();

            bool isInternet = Events.IsInternet();
            RefreshPackages();

            // Reserve packages are shown only when the station is not working over the internet.
            View.ShowReservePackages(!isInternet);

            var packageNames = PackageManager.GetPacks(Events.GetExamInfo());
            var failPackages = new List<string>();
            // Each package of the current exam is checked, and the file names of those that fail
            // CheckPackage are collected for a single message.
            foreach (var package in packageNames)
            {
                if (!PackageManager.CheckPackage(package))
                {
                    failPackages.Add(Path.GetFileName(package));
                }
            }

            if (failPackages.Any())
            {
                // Aggregate has no seed and so needs at least one item, which the Any check above
                // guarantees. For example, two failed packages give one message with each name on
                // its own line.
                MessageBox.Show(
                    string.Format(
                        "Найдены поврежденные файлы:\n{0}\nЗагрузите поврежденные пакеты на станцию повторно.",
                        failPackages.Aggregate((f, n) => f + "\n" + n)),
                    "Ошибка загрузки резервного пакета",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            // The decrypted data cache is static, so it is shared by all presenters. Clearing it
            // here means each document is decrypted again after the step is displayed.
            _decriptedKims.Clear();

            TaskPool.WorkItem(
                () =>
                    {
                        // Utils is assigned on this pool thread. The waiting form and the disabled
                        // controls cover the time before it and the first refresh are ready.
                        View.Utils = CdRomUtils.GetInstance();

                        // The read service starts with the number of documents still to print.
                        _reactiveRead.Start(View.Utils.NeedToPrintEvvetiaCount);

                        _startupProcessor = new WorkerProcessor();
                        _startupProcessor.OnComplete += StartupProcessorOnOnComplete;

                        // The refresh runs first, then binding and the count refresh. WaitAll
                        // blocks until that chain ends, so the processor's action finishes only
                        // after the list is bound.
                        _startupProcessor.RunProcess(() =>
                                                         {
                                                             var task = Task.Factory
                                                                 .StartNew(() => View.Utils.Refresh())
                                                                 .ContinueWith(_ =>
                                                                               {
                                                                                   BindPrintedItems();
                                                                                   RefreshEvvetiaCounts();
                                                                               });
                                                             Task.WaitAll(task);
                                                         });
                    });

            // The waiting form is shown over the view's window handle until
            // StartupProcessorOnOnComplete closes it.
            var handle = CurrentView.Handle;
            _waiting = new WaitingForm(false);
            _waiting.Run(new WindowWrapper(handle), "Подождите, идет инициализация печати ...", null, false);
        }

        /// <summary>
        /// Обновляет информацию о резервных пакетах.
        /// </summary>
        public void RefreshPackages()
        {
            // Counts printings per package key over all print documents of the exam. Printings
            // without a package are left out.
            var printedDocuments = Events.GetPrintDocuments(Events.GetExamInfo())
                .SelectMany(x => x.Printings)
                .Where(x => x.Package != null)
                .GroupBy(x => x.Package.Key)
                .Select(x => new { package = x.Key, count = x.Count() });

            // GroupJoin with DefaultIfEmpty is a left join, so each exam package appears once,
            // with 0 when no printing names it. For example, packages A and B with three printings
            // from A give A:3 and B:0, sorted by package date.
            var reservedPackages = Events.GetCurrentExamInfo().Packages
                .GroupJoin(printedDocuments, p => p.Key, c => c.package, (p, r) => new { p, r })
                .SelectMany(p => p.r.DefaultIfEmpty(), (b, c) => new ReservedPackage(b.p, c == null ? 0 : c.count))
                .OrderBy(x => x.Package.Date)
                .ToArray();
            View.InitPackages(reservedPackages);
        }

        /// <summary>
        /// Startups the processor on on complete.
        /// </summary>
        private void StartupProcessorOnOnComplete()
        {
            // DoInvoke runs the control changes on the view's thread; this handler is raised from
            // the startup work.
            EnumExtensions.DoInvoke(View as UserControl, () =>
                {
                    View.DisableControl(false);
                    this._waiting.Close();
                });
        }

        /// <summary>
        /// Bindings the printed items.
        /// </summary>
        private void BindPrintedItems()
        {
            // A null statistics result is treated as an empty list.
            List<PrintDocumentInfo> printedDocuments = this._printerService.GetPrintEvvetiaStatistics() ?? new List<PrintDocumentInfo>();
            // Stored entries that still carry the Printing image are bound with no image instead.
            // The list is then sorted by document number.
            foreach (var printedDocument in printedDocuments.Where(x => x.ImageType == ImageType.Printing))
            {
                printedDocument.ImageType = ImageType.None;
            }

            View.BindPrintedItems(printedDocuments.OrderBy(c => c.EvvetiaNumber).ToList());
        }

        /// <summary>
        /// Becomes true only in TryPrintingComplete, once nothing remains to print.
        /// </summary>
        public override bool IsStepCompleted =>
            Events.IsPrintComplete;

        /// <summary>
        /// Initializes the print controller.
        /// </summary>
        private bool InitPrintController()
        {
            // The controller is created once per presenter and then reused. Later calls succeed
            // without looking up the printer again.
            if (_printEvvetiaController != null)
            {
                return true;
            }

            string printer;
            try
            {
                // A missing printer raises PrinterUnavailableException. The view is told and the
                // caller gets false. The controller stays null, so the next start tries the lookup
                // again.
                printer = AutofacBuilder.Get<IConfigurator>().Printer.GetPrinter(true);
            }
            catch (PrinterUnavailableException e)
            {
                View.PrinterNotFound(e.Message);

                return false;
            }

            _printEvvetiaController = new PrintEvvetiaController(printer);

            // The handlers are attached only when the controller is created, so each event reaches
            // this presenter one time.
            _printEvvetiaController.OnBeforeDocumentPrint += COnOnBeforeDocumentPrint;
            _printEvvetiaController.OnPageDone += printEvvetiaController_OnPageDone;
            _printEvvetiaController.OnPrintComplete += COnOnPrintComplete;
            _printEvvetiaController.OnPrintError += c_OnPrintError;

            // A second BeforeDocumentPrint handler and the AfterDocumentPrint handler write start
            // and end journal entries for the current entry. The ?. operator leaves the number
            // empty when there is no current entry.
            _printEvvetiaController.OnBeforeDocumentPrint += (s, i) =>
                {
                    AutofacBuilder.Get<LoggerLournalRepository>().Add(
                        LoggerLournal.Set(
                            ActionEnum.StartPrintEvvetia,
                            "Печать КИМ начата. Номер КИМ: " + _currentEvvetia?.ToString()));
                };
            _printEvvetiaController.OnAfterDocumentPrint += () =>
                {
                    AutofacBuilder.Get<LoggerLournalRepository>().Add(
                        LoggerLournal.Set(
                            ActionEnum.EndedPrintEvvetia,
                            "Печать КИМ завершена. Номер КИМ: " + _currentEvvetia?.ToString()));
                };

            // The controller calls ActionMessage to ask the operator. The dialog runs on the UI
            // thread through DoInvoke, and the answer is true only for Retry and false for any
            // other button.
            _printEvvetiaController.ActionMessage = (title, message) =>
                {
                    if (message == null)
                    {
                        throw new ArgumentNullException("message");
                    }

                    bool result = false;
                    EnumExtensions.DoInvoke(
                        View as UserControl,
                        () =>
                            {
                                using (var retryForm = new ContinueRetryForm(title, message, SystemIcons.Warning))
                                    result = retryForm.ShowDialog() == DialogResult.Retry;
                            });

                    return result;
                };

            return true;
        }

        /// <summary>
        /// Обработчик события окончания печати страницы.
        /// </summary>
        /// <param name="info">Информация о печати.</param>
        /// <returns>Результат операции.</returns>
        private bool printEvvetiaController_OnPageDone(PrintDocumentInfo info)
        {
            try
            {
                // Marks the current entry as sent so the loop may take the next one. It is set
                // before the logging, so it holds even if a later step throws.
                _sendToPrinter = true;

                UIPrintCommon.LogPrintDone(info);
                // The document name is recorded in the registry under the configured key, together
                // with the wave code and the exam date.
                RegistryService.WriteEvvetia(
                    info.DocumentName,
                    Events.GetCurrentExamInfo().WaveCode,
                    Events.GetCurrentExamInfo().ExamDateDate,
                    AutofacBuilder.Get<IUIManager>().RegeditKey);

                View.Utils.Refresh();
                View.RefreshEvvetiaCounts();
                // False is returned only when one of these steps throws; the error is logged.
                return true;
            }
            catch (Exception e)
            {
                Logger.Error(e, true);
                return false;
            }
        }

        /// <summary>
        /// Checks the not approved evvetia.
        /// </summary>
        private void CheckNotApprovedEvvetia()
        {
            // Called once, after the loop's first wake. A document whose print was never confirmed
            // goes through the same confirmation as a finished print.
            var notApprove = Events.GetLastNotApprovePrintDocumentInfo();
            if (notApprove != null)
            {
                // Without a current entry, a placeholder with only the document's name is made, so
                // later lookups by name, such as CurrentHasRecord on a pause, find this document.
                if (_currentEvvetia == null)
                {
                    _currentEvvetia = new DataEvvetia { EvvetiaName = notApprove.DocumentName };
                }

                COnOnPrintComplete(notApprove, false);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Печатает КИМы.
        /// </summary>
        private async void Print()
        {
            // planToGetNext stays true unless a check or a decrypt asks to retry the same entry.
            // Together with _sendToPrinter it decides whether a pass takes a new entry.
            var planToGetNext = true;
            // Nothing is done until the view first switches to Printing or the application exits.
            _printerHandler.WaitEvent();
            CheckNotApprovedEvvetia();

            if (!isExit)
            {
                Logger.LoggerState(this, "Количество бланков - ", true, View.Utils.NeedToPrintEvvetiaCount.ToString());
            }

            // i only numbers the iterations in the log.
            int i = 0;
            while (!isExit)
            {
                // With nothing left to print, the view is put into Exit and the loop sleeps until
                // the next start or exit. The count is read again after each wake.
                while (View.Utils.NeedToPrintEvvetiaCount == 0 && !isExit)
                {
                    View.SwithPrintMode(PrintEvvetiaState.Exit);
                    _printerHandler.WaitEvent();
                }

                // An Exit, Paused or Breaked state costs one more wait. A start sets Printing and
                // releases it.
                if (View.PrintEvvetiaState == PrintEvvetiaState.Exit || View.PrintEvvetiaState == PrintEvvetiaState.Paused || View.PrintEvvetiaState == PrintEvvetiaState.Breaked)
                {
                    _printerHandler.WaitEvent();
                }

                // This check follows every wait above, so an exit ends the loop before any entry
                // is taken.
                if (isExit)
                {
                    return;
                }

                Logger.Info("/----------------------------------------------------------------------/");
                Logger.LoggerState(this, "Итерация - ", true, (++i).ToString());
                // When the queue is empty, the operator is asked for the disc, and a refusal
                // pauses printing and ends the pass. If the state is not Printing, the request is
                // skipped and the pass goes on to the entry handling below.
                if (View.Utils.NeedToPrintEvvetiaCount > 0 && View.PrintEvvetiaState == PrintEvvetiaState.Printing
                    && !TryRequestEvvetiaFromCdWindow(View.Utils.NeedToPrintEvvetiaCount))
                {
                    View.SwithPrintMode(PrintEvvetiaState.Paused);
                }
                else
                {
                    // A new entry is taken after a disc change, or when the last one was sent and
                    // no retry was asked for. Otherwise the current entry is checked and printed
                    // again.
                    if (_newDisk || (planToGetNext && _sendToPrinter))
                    {
                        // A document taken but not sent when the disc changed goes back to the
                        // queue: its record keeps it out of the new reading, and it is still owed.
                        if (_newDisk && !_sendToPrinter && CurrentHasRecord())
                        {
                            _reactiveRead.Add(_currentEvvetia);
                        }

                        // Both flags are cleared before peeking, so an entry that is not sent by
                        // the end of this pass is kept by the next one.
                        this._newDisk = false;
                        _sendToPrinter = false;

                        // A peek leaves the entry in the queue. It is removed only after a
                        // successful read, so on Cancel, Retry or Abort below it is still at the
                        // front.
                        _currentEvvetia = _reactiveRead.PeekNextEvvetia();
                        // A null peek means the queue ran dry; the GetNextEvvetia call is kept
                        // together with the pause, and the operator resumes by hand.
                        if (_currentEvvetia == null)
                        {
                            _reactiveRead.GetNextEvvetia();
                            View.SwithPrintMode(PrintEvvetiaState.Paused);
                            continue;
                        }

                        // If a variant was found but its file no longer exists, the whole queue is
                        // cleared. The flags are set so that the next pass peeks again.
                        if (!_currentEvvetia.VariantNotFound && !File.Exists(_currentEvvetia.DiskPathEvvetia))
                        {
                            _reactiveRead.Clear();
                            planToGetNext = true;
                            _sendToPrinter = true;
                            continue;
                        }

                        if (!_currentEvvetia.ReadSuccessfully)
                        {
                            // Cancel pauses printing. Ignore removes the entry from the queue,
                            // adds it again and records an error for it once. Retry reads the file
                            // again, and Abort returns to the token check step. In each case the
                            // flags send the next pass back to the queue.
                            var window = View.ReadEvvetiaFromCd(_currentEvvetia.EvvetiaName);
                            if (window == DialogResult.Cancel)
                            {
                                View.SwithPrintMode(PrintEvvetiaState.Paused);
                            }
                            else if (window == DialogResult.Ignore)
                            {
                                _reactiveRead.GetNextEvvetia();
                                _reactiveRead.Add(_currentEvvetia);
                                if (!_positionEvvetia.ContainsKey(_currentEvvetia.EvvetiaName))
                                {
                                    // An entry that could not be read gets the position after the
                                    // highest one so far. For example, if GetKimsMaxPackage
                                    // returns 12, the entry gets 13.
                                    _positionEvvetia.Add(_currentEvvetia.EvvetiaName, Events.GetKimsMaxPackage() + 1);

                                    var pri = Events.AddOrUpdatePrintDocumentInfo(ActionEnum.PrintEvvetia, _currentEvvetia.EvvetiaName, _positionEvvetia[_currentEvvetia.EvvetiaName], PrintDocumentStatus.Error, ImageType.None, "Неправильный формат файла. Код 306");
                                    View.SetCurrentItemStatus(pri);
                                }
                            }
                            else if (window == DialogResult.Retry)
                            {
                                _currentEvvetia = _reactiveRead.ReadEvvetia(_currentEvvetia.DiskPathEvvetia);
                            }
                            else if (window == DialogResult.Abort)
                            {
                                ToStep(typeof(CheckTokenPresenter));
                            }

                            planToGetNext = true;
                            _sendToPrinter = true;
                            continue;
                        }

                        // Only at this point is the entry removed from the queue.
                        _reactiveRead.GetNextEvvetia();
                        Logger.LoggerState(this, "Ким получен - ", true, _currentEvvetia.EvvetiaName);
                        if (!_positionEvvetia.ContainsKey(_currentEvvetia.EvvetiaName))
                        {
                            // A name's position is fixed when the name is first seen and is reused
                            // for every later attempt at the same entry.
                            _positionEvvetia.Add(_currentEvvetia.EvvetiaName, Events.GetKimsMaxPackage(_currentEvvetia.EvvetiaName));
                        }

                        // The record is created with Error status and the Printing image. The
                        // status stays Error unless a later update changes it.
                        var info = Events.AddOrUpdatePrintDocumentInfo(ActionEnum.PrintEvvetia, _currentEvvetia.EvvetiaName, _positionEvvetia[_currentEvvetia.EvvetiaName], PrintDocumentStatus.Error, ImageType.Printing, "Процесс печати ЭМ");
                        View.SetCurrentItemStatus(info);
                    }

                    // This check covers the path where no entry was taken this pass: an empty
                    // current entry pauses printing.
                    if (_currentEvvetia == null)
                    {
                        _reactiveRead.GetNextEvvetia();
                        View.SwithPrintMode(PrintEvvetiaState.Paused);
                        continue;
                    }

                    // The image is switched to Printing while the stored number and status are
                    // kept. The view is shown the record as it was fetched before that update.
                    var printDocumentInfo = Events.GetPrintDocumentInfo(ActionEnum.PrintEvvetia, _currentEvvetia.EvvetiaName);
                    Events.AddOrUpdatePrintDocumentInfo(ActionEnum.PrintEvvetia, _currentEvvetia.EvvetiaName, printDocumentInfo.EvvetiaNumber, printDocumentInfo.PrintDocumentStatus, ImageType.Printing, "Процесс печати ЭМ");

                    View.SetCurrentItemStatus(printDocumentInfo);
                    string errorMessage;
                    ImageType imageType;
                    // CheckEvvetia returns null when the entry passes. Otherwise errorMessage and
                    // imageType describe the failure.
                    var result = View.CheckEvvetia(Events.GetCurrentExamInfo(), _currentEvvetia, out errorMessage, out imageType);

                    if (result != null)
                    {
                        var info = _printEvvetiaController.UpdatePrintDocumentInfo(_currentEvvetia.EvvetiaName, PrintDocumentStatus.Error, errorMessage, imageType);
                        Events.LogPrintDone(ActionEnum.PrintEvvetia, info);
                        View.SetCurrentItemStatus(info);
                        // Ignore puts the entry back in the queue and moves on. Retry keeps
                        // planToGetNext false and pauses, so after a restart the same entry is
                        // checked again. Any other answer leaves _sendToPrinter false, so the next
                        // pass also checks the same entry.
                        if (result.Value == DialogResult.Ignore)
                        {
                            _reactiveRead.Add(_currentEvvetia);
                            _sendToPrinter = true;
                            planToGetNext = true;
                        }
                        else if (result.Value == DialogResult.Retry)
                        {
                            planToGetNext = false;
                            View.SwithPrintMode(PrintEvvetiaState.Paused);
                        }

                        continue;
                    }

                    try
                    {
                        // The printer is looked up again for the job, so an unavailable printer
                        // ends up in the PrinterUnavailableException branch below.
                        _printEvvetiaController.InitJob(AutofacBuilder.Get<IConfigurator>().Printer.GetPrinter(true));
                        if (_currentEvvetia != null)
                        {
                            View.Utils.Refresh();
                            View.RefreshEvvetiaCounts();
                            byte[] result1 = null;
                            // Decrypted data is cached by the entry's Guid, so a retried entry is
                            // not decrypted twice. A null result is not cached, so the next
                            // attempt decrypts again.
                            if (_decriptedKims.ContainsKey(_currentEvvetia.GuidEvvetia))
                            {
                                result1 = _decriptedKims[_currentEvvetia.GuidEvvetia];
                            }
                            else
                            {
                                Logger.LoggerState(this, "Начало расшифровки текущего кима", true, _currentEvvetia.EvvetiaName);
                                result1 = _cryptoService.Decrypt(_currentEvvetia, false);
                                if (result1 != null)
                                {
                                    _decriptedKims[_currentEvvetia.GuidEvvetia] = result1;
                                }

                                Logger.LoggerState(this, "Завершена расшифровка текущего кима", true, _currentEvvetia.EvvetiaName);
                            }

                            // The result becomes planToGetNext. False makes the next pass work on
                            // the same entry again.
                            planToGetNext = ProcessDecryptedEvvetia(result1);
                            if (View.Utils.NeedToPrintEvvetiaCount > 0)
                            {
                                RefreshEvvetiaCounts();
                            }

                            // If the operator paused or stopped printing during this document,
                            // the loop waits here before anything else and does not mark the
                            // document as sent.
                            if (View.PrintEvvetiaState == PrintEvvetiaState.Breaked || View.PrintEvvetiaState == PrintEvvetiaState.Paused)
                            {
                                // print was breaked by user
                                _printerHandler.WaitEvent();
                                continue;
                            }

                            // Reached only while the state is still Printing. The entry counts as
                            // sent, and the next pass may take another.
                            _sendToPrinter = true;
                        }
                    }
                    catch (FileNotFoundException exeException)
                    {
                        // A missing file or a read error on the disc is logged in the background,
                        // and the configured CD-ROM is set to none. _sendToPrinter stays false, so
                        // the same entry is tried again.
                        AutofacBuilder.Get<IEnvironmentService>().AsyncSave(() => Logger.Error(exeException.Message, true));

                        AutofacBuilder.Get<IConfigurator>().CdRom.SetCdRom(null);
                    }
                    catch (IOException ioException)
                    {
                        AutofacBuilder.Get<IEnvironmentService>().AsyncSave(() => Logger.Error(ioException.Message, true));

                        AutofacBuilder.Get<IConfigurator>().CdRom.SetCdRom(null);
                    }
                    catch (PrinterUnavailableException prnException)
                    {
                        // The operator decides what happens next. Continuing leaves the flags as
                        // they are; declining records the break in the journal and switches to
                        // Breaked.
                        var msg = string.Format("Ошибка печати КИМ №{0}\n{1}", this._currentEvvetia, prnException.Message);
                        if (this._currentEvvetia != null && TryBreakPrintOnError(_currentEvvetia.EvvetiaName, msg))
                        {
                            AutofacBuilder.Get<LoggerLournalRepository>().Add(LoggerLournal.Set(ActionEnum.PrintIsBreaked, "Принтер недоступен"));
                            View.SwithPrintMode(PrintEvvetiaState.Breaked);
                            Logger.Error("Принтер недоступен", false);
                        }
                    }
                    catch (Exception exc)
                    {
                        Logger.Error(exc, true);
                        // Other errors end the same way, except that declining switches the view
                        // to Exit.
                        var msg = string.Format("Ошибка печати КИМ №{0}", this._currentEvvetia);

                        if (this._currentEvvetia != null && TryBreakPrintOnError(_currentEvvetia.EvvetiaName, msg))
                        {
                            AutofacBuilder.Get<LoggerLournalRepository>().Add(LoggerLournal.Set(ActionEnum.PrintIsBreaked, "Печать КИМ прервана. Ошибка: " + exc.Message));
                            View.SwithPrintMode(PrintEvvetiaState.Exit);
                            Logger.Error(msg, false);
                        }
                    }
                }
            }

            // Reached when the exit flag is seen at the loop head.
            View.SwithPrintMode(PrintEvvetiaState.Exit);
        }

        /// <summary>
        /// Tries the request evvetia from cd window.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns>The try request evvetia from cd window.</returns>
        private bool TryRequestEvvetiaFromCdWindow(int count)
        {
            // A disc is asked for only when the read queue is empty but documents remain. OK
            // starts a new read from the disk and counts as success.
            if (_reactiveRead.CountEvvetiaInQueue() == 0 && count > 0)
            {
                AutofacBuilder.Get<LoggerLournalRepository>().Add(LoggerLournal.Set(ActionEnum.PrintIsBreaked, "Печать прервана из-за недостатка КИМ"));

                var window = View.ReadEvvetiaFromCd(null);
                if (window == DialogResult.OK)
                {
                    _reactiveRead.DoReadFromDisk();
                    return true;
                }

                if (window == DialogResult.Abort)
                {
                    // Abort moves the wizard to the key upload step through AppManager, and the
                    // caller still gets false and pauses.
                    AppManager.Invoke(
                        () =>
                            {
                                ToStep(typeof(KeyUploadPresenter));
                            });
                }

                return false;
            }

            // With entries in the queue, the result only says whether any document remains. For
            // example, count 3 gives true and count 0 gives false.
            return count != 0;
        }

        /// <summary>
        /// Refreshes the evvetia counts.
        /// </summary>
        private void RefreshEvvetiaCounts()
        {
            // Used after status changes so that the view counts and the per-package printing
            // numbers stay in step.
            View.RefreshEvvetiaCounts();
            RefreshPackages();
        }
        #endregion

        /// <summary>
        /// Tries the printing complete.
        /// </summary>
        public void TryPrintingComplete()
        {
            // Runs when the view reports the end of processing. Counts are refreshed first so that
            // the remaining number is current.
            RefreshEvvetiaCounts();
            if (View.Utils.NeedToPrintEvvetiaCount > 0)
            {
                // Anything still left to print keeps the step open.
                return;
            }

            AutofacBuilder.Get<LoggerLournalRepository>().Add(LoggerLournal.Set(ActionEnum.EndPrintAllEvvetia, "Все КИМ были напечатаны успешно"));

            Events.EndPrintTime = DateTime.Now.ToString("HH:mm");

            // Setting IsPrintComplete makes IsStepCompleted true before the wizard moves on.
            Events.IsPrintComplete = true;

            // Positions and temporary package files are dropped only after everything is printed.
            ClearPositionDirectory();
            ServiceLocator.Current.GetInstance<IFullPackageManager>().RemoveTemp();
            ToNextStep();
        }

        /// <summary>
        /// Clears position directory.
        /// </summary>
        public void ClearPositionDirectory()
        {
            // Any name seen after this gets its position number assigned again.
            this._positionEvvetia.Clear();
        }

        /// <summary>
        /// Deletes the document from printer.
        /// </summary>
        public void DeleteDocumentFromPrinter()
        {
            // Cancels the current document's print job by the name it was sent under; without a
            // current document nothing is sent.
            if (!_currentEvvetia.Null())
            {
                Logger.LoggerState(this, $"DeleteDocumentFromPrinter -- {_currentEvvetia.GuidEvvetia.ToString()}", true, "Удалить не напечатанный КИМ из принтера");

                // The job name comes from the same manager call, with the entry's name and Guid,
                // that ProcessDecryptedEvvetia uses when it prints, so the two names match.
                AutofacBuilder.Get<IWmiService>().CancelDocumentPrinting(AutofacBuilder.Get<IEvvetiaManager>().GetPrintOrderName(_currentEvvetia.EvvetiaName, _currentEvvetia.GuidEvvetia));
            }
        }

        /// <summary>
        /// Gets the name of the view.
        /// </summary>
        /// <value>
        /// The name of the view.
        /// </value>
        public override string StepName => "Печать ЭМ";

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public override string Description => "Для печати нажмите на кнопку \"Начать печать\" или \"Продолжить\".\nДля остановки печати нажмите на кнопку \"Прервать печать\".";

        /// <summary>
        /// Gets a value indicating whether [show active printer].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show active printer]; otherwise, <c>false</c>.
        /// </value>
        public override bool ShowActivePrinter => true;

        /// <summary>
        /// Gets a value indicating whether [wizard buttons is visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [wizard buttons is visible]; otherwise, <c>false</c>.
        /// </value>
        public override bool WizardButtonsIsVisible => false;

        /// <summary>
        /// Gets a value indicating whether [change printer is visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [change printer is visible]; otherwise, <c>false</c>.
        /// </value>
        public override bool ChangePrinterIsVisible => true;

        /// <summary>
        /// Gets a value indicating whether [key upload is visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [key upload is visible]; otherwise, <c>false</c>.
        /// </value>
        public override bool KeyUploadIsVisible => true;

        /// <summary>
        /// Gets a value indicating whether [finish print is visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [finish print is visible]; otherwise, <c>false</c>.
        /// </value>
        public override bool FinishPrintIsVisible => true;

        /// <summary>
        /// Called by the crypto wrapper with the token state. Success needs nothing; any other
        /// state shows the password alert, and Abort there closes the application. Errors from the
        /// prompt are logged, not rethrown.
        /// </summary>
        private void _cryptoService_TryInitializeTokenContext(CheckTokenState isInit)
        {
            try
            {
                if (isInit == CheckTokenState.Success)
                {
                    return;
                }

                if (View.ShowTokenPasswordAlert() == DialogResult.Abort)
                {
                    Application.Exit();
                }
            }
            catch (Exception exc)
            {
                Logger.Error(exc, true);
            }
        }

        /// <summary>
        /// Обрабатывает расшифровку кима
        /// </summary>
        /// <param name="data">данные кима</param>
        /// <returns>Получился ли распечатать</returns>
        private bool ProcessDecryptedEvvetia(byte[] data)
        {
            var evvetiaManager = AutofacBuilder.Get<IEvvetiaManager>();
            var evvetiaName = _currentEvvetia.EvvetiaName;
            // position is the print job name built from the name and Guid. The number from
            // _positionEvvetia is passed to the calls below separately.
            var position = evvetiaManager.GetPrintOrderName(evvetiaName, _currentEvvetia.GuidEvvetia);
            try
            {
                string fileName;
                // The manager turns the decrypted data into printable data using the entry's
                // position number, and returns its file name through the out parameter.
                var pdfData = evvetiaManager.GetPdfEvvetia(data, _positionEvvetia[evvetiaName], evvetiaName, out fileName);

                // Если ким был пустым или содержал ошибку
                if (pdfData == null)
                {
                    Logger.LoggerState(this, "Ким плохой", true, _currentEvvetia.EvvetiaName);

                    // The operator is asked first. The decrypt error is then recorded, logged and
                    // shown, whatever the answer.
                    var dr = View.ErrorKeyToEvvetia(evvetiaName, _currentEvvetia.Header);

                    var info = _printEvvetiaController.ErrorEvvetiaDecrypt(evvetiaName);

                    Events.LogPrintDone(ActionEnum.PrintEvvetia, info);

                    View.SetCurrentItemStatus(info);

                    // Retry pauses and returns false, so the same entry is taken again after a
                    // restart. Any other answer puts the entry back in the queue and returns true,
                    // which moves the loop on.
                    if (dr == DialogResult.Retry)
                    {
                        Logger.LoggerState(this, "пользователь нажал Cancel", true, _currentEvvetia.EvvetiaName);
                        View.SwithPrintMode(PrintEvvetiaState.Paused);
                        return false;
                    }

                    _reactiveRead.Add(_currentEvvetia);

                    Logger.LoggerState(this, $"КИМ - {evvetiaName}", false, "КИМ не расшифровался");
                }
                else
                {
                    Logger.LoggerState(this, $"КИМ - {evvetiaName}", true, "КИМ расшифровался");

                    Events.LockStationInfo();
                    try
                    {
                        string data1;
                        // The unique hash and the data it came from are passed to the controller
                        // with the document.
                        var hashCode = WmiUtility.GetUniqueHash(out data1);

                        if (Events.IsInternet())
                        {
                            Logger.Info("Ким {0} из интернет-пакета {1}", _currentEvvetia.EvvetiaName, _currentEvvetia.PackageId);
                        }

                        // Documents read from the temporary package folder are printed with the
                        // exam's current package; others are printed with a null package.
                        bool flag = _currentEvvetia.DiskPathEvvetia.Contains(PackageManager.TempPackageFolder);
                        Package package = null;
                        if (flag)
                        {
                            package = PackageManager.GetCurrentPack(Events.GetCurrentExamInfo());
                        }

                        // Pausing or stopping during decryption keeps this document unsent; false
                        // makes the loop take it again once printing resumes.
                        if (View.PrintEvvetiaState != PrintEvvetiaState.Printing)
                        {
                            return false;
                        }

                        // An exception while sending goes to ErrorEvvetia, which shows the
                        // document's record and breaks printing.
                        _printEvvetiaController.PrintDocument(pdfData, evvetiaName, position, _positionEvvetia[evvetiaName], data1, hashCode, package, fileName);
                    }
                    catch (Exception exc)
                    {
                        Logger.Error(exc, true);
                        ErrorEvvetia(evvetiaName);
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors outside the inner block are only logged. The method then returns true, so
                // the loop moves on.
                Logger.Error(exc, true);
            }

            return true;
        }

        /// <summary>
        /// Фиксирует ошибку
        /// </summary>
        /// <param name="evvetiaId">Номер кима</param>
        private void ErrorEvvetia(string evvetiaId)
        {
            // Shows the controller's record for the document, refreshes counts and switches to
            // Breaked. The loop then waits, and because the entry was not marked sent, a restart
            // works on the same entry.
            var pdi = _printEvvetiaController.GetDocumentInfo(evvetiaId);
            View.SetCurrentItemStatus(pdi);
            RefreshEvvetiaCounts();
            View.SwithPrintMode(PrintEvvetiaState.Breaked);
        }

        /// <summary>
        /// Обработчик события окончания печати.
        /// </summary>
        /// <param name="info">Информация о печати.</param>
        /// <param name="breakByUser"></param>
        private void COnOnPrintComplete(PrintDocumentInfo info, bool breakByUser)
        {
            GC.Collect();

            // The operator confirms the printed document. Yes only updates the item. Any other
            // answer also breaks printing and re-enables the settings. A null answer changes
            // nothing.
            var message = UIPrintCommon.ConfirmEvvetia(View as Control, info);
            if (message == DialogResult.Yes)
            {
                View.SetCurrentItemStatus(info);
            }
            else if (message != null)
            {
                View.SetCurrentItemStatus(info);
                View.SwithPrintMode(PrintEvvetiaState.Breaked);
                View.OnEnableSettings();
            }

            if (View.Utils.NeedToPrintEvvetiaCount > 0)
            {
                RefreshEvvetiaCounts();
            }
        }

        /// <summary>
        /// Обработчик ошибки печати.
        /// </summary>
        /// <param name="info">Информация о печати.</param>
        private void c_OnPrintError(PrintDocumentInfo info)
        {
            try
            {
                // Once the state is Breaked, a reported error leaves the item and the state as
                // they are.
                if (View.PrintEvvetiaState == PrintEvvetiaState.Breaked)
                {
                    return;
                }

                // Otherwise the item gets the Error image, is logged, counts are refreshed and
                // printing is broken, so the loop waits until the operator starts again.
                info.ImageType = ImageType.Error;
                View.SetCurrentItemStatus(info);

                UIPrintCommon.LogPrintDone(info);

                RefreshEvvetiaCounts();

                Logger.LoggerState(
                    this,
                    "c_OnPrintError(PrintDocumentInfo info)",
                    false,
                    "Принтер не доступени или бумага закончилась");

                View.SwithPrintMode(PrintEvvetiaState.Breaked);
            }
            catch (Exception exc)
            {
                Logger.Error(exc, true);
            }
        }

        /// <summary>
        /// Обработчик события начала печати.
        /// </summary>
        /// <param name="kimname">Номер КИМа.</param>
        /// <param name="pageCount">Количество страниц.</param>
        private void COnOnBeforeDocumentPrint(string kimname, int pageCount)
        {
        }

        /// <summary>
        /// Останов печати при ошибке.
        /// </summary>
        /// <param name="kimname">Код печатаемого документа.</param>
        /// <param name="error">Описание ошибки.</param>
        /// <returns>Остановить печать?</returns>
        private bool TryBreakPrintOnError(string kimname, string error)
        {
            // Logs the document as done and refreshes counts before asking. The method returns
            // true when the operator declines to continue, and the caller then breaks printing.
            UIPrintCommon.LogPrintDone(kimname);
            RefreshEvvetiaCounts();
            return !View.AskToContinuePrint($"{error}\n\rВы хотите продолжить печать?", "Ошибка");
        }
    }
}
