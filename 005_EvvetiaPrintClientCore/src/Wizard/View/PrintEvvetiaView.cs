/*
 * Wizard step that shows EVVETIA printing: counts and a progress bar read from the shared
 * CdRomUtils instance, a queue of documents, the buttons that start or interrupt printing, and
 * modal error dialogs for EVVETIA files that fail their checks. The Print and Break buttons lead
 * to SwithPrintMode, which stores the new mode, enables or disables the wizard navigation and
 * raises OnChangePrintState for whoever subscribed. Other code pushes results back in through
 * SetCurrentItemStatus, BindPrintedItems and the dialog methods. Most of these methods wrap their
 * UI work in DoInvoke or BeginInvoke, and dialog results are copied out of the lambda before being
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Autofac;
using Foxit.PDF.Printing;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Extensions;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Crypto.Infrastructure;
using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
using Evvetia.Crypto.Interfaces;
using Evvetia.Crypto.Interfaces.Segments.Decrypting;
using Evvetia.Crypto.UI;
using Evvetia.Entities;
using Evvetia.Entities.Entity;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Properties;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Client.Core.Wizard.Enum;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Client.Core.Wizard.View;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Loggers;
using Evvetia.Print.Datasource.Repository;
using Evvetia.Serializer;
using Evvetia.ValidationMessage;
using MessageBox = System.Windows.Forms.MessageBox;
using UICommon;
using UI = UICommon.UI;
using Evvetia.Creator;

namespace Evvetia.Print.Client.Core.Wizard.View
{
    public partial class PrintEvvetiaView : WizardViewBase, IPrintEvvetiaView
    {
        /// <summary>
        /// Resolved from the Autofac container in the constructor; builds the texts for errors 301,
        /// 302 and 306.
        /// </summary>
        private readonly IUIManager _uiManager;
        #region Constants

        /// <summary>
        /// Placeholder {0} takes the main plus additional printed count and {1} the participants
        /// count, as formatted in RefreshStatusMessage.
        /// </summary>
        public const string PrintSummary = "Напечатано {0} из {1} экземпляров";
        /// <summary>
        /// Shown by RefreshStatusMessage in place of PrintSummary while MorePrintCount is above
        /// zero and EVVETIAs remain.
        /// </summary>
        public const string DopPrintSummary = "Дополнительная печать ...";

        private const string Error306Text = "Дальнейшие действия:\r\n" +
                                            "\r\n1. Для печати следующего КИМ нажмите «Пропустить». Текущий КИМ будет добавлен в конец очереди печати." +
                                            "\r\n\r\nПригласите технического специалиста:" +
                                            "\r\n\r\n2. Выполните перезапуск станции и продолжите печать после активации ключа доступа к ЭМ токеном члена ГЭК." +
                                            "\r\n\r\nПри обращении на горячую линию необходимо сообщить следующие сведения:" +
                                            "\r\n– Код ошибки: «{0}»" +
                                            "\r\n– Номер КИМ: {1}" +
                                            "\r\n– Наименование ключа: {2}";

        /// <summary>
        /// Filled by CheckEvvetia in this order: {0} the error codes such as "303, 305", {1} the
        /// region as code and name, {2} the exam date, {3} the subject as code and name, {4} the
        /// EVVETIA number, {5} the key file name or the password-key text.
        /// </summary>
        private const string MetadataErrorText = "Пригласите технического специалиста. Дальнейшие действия:" +
                                                 "\r\n\r\n1. Убедитесь в правильности даты, предмета и региона, указанных на станции, при необходимости " +
                                                 "\r\nнажмите «Прервать печать» и выберите (или создайте) правильный экзамен." +
                                                 "\r\n\r\n2. Для выбора другого ключа доступа к КИМ нажмите «Прервать печать» и используйте ссылку «Изменить ключ»." +
                                                 "\r\n\r\n3. Для смены диска нажмите «Прервать печать», установите другой диск и продолжите печать." +
                                                 "\r\n\r\n4. Для печати следующего КИМ нажмите «Пропустить». Текущий КИМ будет добавлен в конец очереди печати." +
                                                 "\r\n\r\nПри обращении на горячую линию необходимо сообщить следующие сведения:" +
                                                 "\r\n – Код ошибки:  «{0}»" +
                                                 "\r\n – Регион КИМ: {1}" +
                                                 "\r\n – Дата экзамена КИМ: {2}" +
                                                 "\r\n – Код предмета КИМ: {3}" +
                                                 "\r\n – Номер КИМ: {4}" +
                                                 "\r\n – Наименование ключа: {5}";

        #endregion

        #region Properties, Fields

        /// <summary>
        /// Backing field for Utils, filled lazily from CdRomUtils.GetInstance on first read.
        /// </summary>
        private CdRomUtils _utils;
        private int usingResource;
        /// <summary>
        /// Changed only by SwithPrintMode; StopPrint and RefreshStatusMessage read it through
        /// PrintEvvetiaState.
        /// </summary>
        private PrintEvvetiaState _printEvvetiaState;
        public PrintEvvetiaState PrintEvvetiaState { get { return _printEvvetiaState; } }
        #endregion

        #region Methods

        /// <summary>
        /// Central mode switch used by the buttons, StopPrint, EndProcess and ErrorKeyToEvvetia.
        /// </summary>
        public void SwithPrintMode(PrintEvvetiaState mode)
        {
            this.DoInvoke(() =>
            {
                // Asking for the current mode does nothing, so OnChangePrintState is raised only
                // on a real change; StopPrint relies on this when it restores a mode that was
                // already Paused.
                if (PrintEvvetiaState == mode)
                    return;

                _printEvvetiaState = mode;
                // The button control gets the same mode so its buttons match the view.
                printEvvetiaButtons1.PrintEvvetiaState = mode;

                switch (mode)
                {
                    // Paused, Waiting and Breaked unlock the wizard's settings and completion
                    // steps; only Printing locks them.
                    case PrintEvvetiaState.Paused:
                    case PrintEvvetiaState.Waiting:
                        DisableWizardSettings(false);
                        DisableWizardPrintComplete(false);
                        break;

                    case PrintEvvetiaState.Printing:
                        DisableWizardSettings(true);
                        DisableWizardPrintComplete(true);
                        break;

                    case PrintEvvetiaState.Breaked:
                        DisableWizardSettings(false);
                        DisableWizardPrintComplete(false);
                        break;

                    // Exit ends the process and re-enables the parent form's settings, but leaves
                    // the wizard step flags as they were.
                    case PrintEvvetiaState.Exit:
                        OnEndProcess();
                        OnEnableSettings();

                        break;
                }

                // Raised after the switch, so subscribers see the new mode with the wizard flags
                // already updated.
                OnChangePrintState(_printEvvetiaState);
            });
        }

        /// <summary>
        /// Every event starts with an empty handler, so raising it without subscribers needs no
        /// null check.
        /// </summary>
        public event Action<PrintEvvetiaState> OnChangePrintState = b => { };

        public event Action OnEndProcess = () => { };

        public event Action OnDeleteDocumentFromPrinter = () => { };
        /// <summary>
        /// Format string whose {0} is the EVVETIA number; ErrorKeyToEvvetia uses it for both the
        /// dialog title and its red text.
        /// </summary>
        private string evvetiaDecryptErrorTitle = "Файл КИМ № {0} не может быть расшифрован";

        #endregion

        #region Constructors

        public PrintEvvetiaView()
        {
            // Controls must exist before the button events below can be hooked up.
            InitializeComponent();

            _uiManager = AutofacBuilder.Get<IUIManager>();
            // The button control reports Print and Break clicks only through these two handlers.
            printEvvetiaButtons1.OnPrint += PrintClick;
            printEvvetiaButtons1.OnBreake += StopPrint;
        }

        #endregion

        /// <summary>
        /// Invoke для элементов формы, отображающих количества КИМ
        /// </summary>
        public void RefreshEvvetiaCounts()
        {
            // A view never shown, or closed with the station, has no counts to show.
            if (!IsHandleCreated)
                return;
            this.BeginInvoke(() =>
            {
                // Every value is read from Utils inside the queued lambda, so the labels show the
                // counts as they are when the lambda runs, not when the method was called.
                lbl_NeedToPrintEvvetia.Text = Utils.NeedToPrintEvvetiaCount.ToString(CultureInfo.CurrentCulture);
                tb_EvvetiaOnDisk.Text = Utils.EvvetiaOnDiskCount.ToString(CultureInfo.CurrentCulture);
                tb_AvailableEvvetia.Text = Utils.AvailableEvvetiaCount.ToString(CultureInfo.CurrentCulture);
                // Shows successful and defective prints from this disk as "successful/defective",
                // for example "12/1".
                tb_PrintedEvvetiaFromDisk.Text = string.Format("{0}/{1}", Utils.PrintedEvvetiaCountOnThisDisk, Utils.EvvetiaPrintedOnExamWithErrorsCountOnThisDisk);
                // The printed total adds the main and the additional EVVETIAs; lbl_EvvetiaCount
                // next to it shows the overall sum to print.
                lbl_Printed.Text = (Utils.PrintedMainEvvetiaCount + Utils.PrintedAdditionalEvvetiaCount).ToString(CultureInfo.CurrentCulture);
                lbl_EvvetiaCount.Text = Utils.NeededToPrintSum.ToString(CultureInfo.CurrentCulture);
                // ProgressBar throws if Value exceeds Maximum, so Maximum is raised first and
                // never lowered here. Example: NeededToPrintSum 40 and NeedToPrintEvvetiaCount 15 give
                // Value 25, and a Maximum of 20 becomes 25.
                fullBar.Maximum = Math.Max(Utils.NeededToPrintSum - Utils.NeedToPrintEvvetiaCount, fullBar.Maximum);
                fullBar.Value = Utils.NeededToPrintSum - Utils.NeedToPrintEvvetiaCount;
                // Status text is refreshed with the counts so the two never disagree for long.
                RefreshStatusMessage();
            });
        }

        /// <summary>
        /// Sets only the bar's Maximum and leaves its Value as it is.
        /// </summary>
        public void SetProgressBar(int count)
        {
            this.DoInvoke(() =>
            {
                fullBar.Maximum = count;
                fullBar.Update();
            });
        }
        /// <summary>
        /// класс для рапаковки кимов с диска или пакета
        /// </summary>
        public CdRomUtils Utils
        {
            // Assigning null through the setter makes the next read call GetInstance again.
            get { return _utils ?? (_utils = CdRomUtils.GetInstance()); }
            set { _utils = value; }
        }

        /// <summary>
        /// Locks or unlocks both wizard steps together, as Printing and the other modes do in
        /// SwithPrintMode.
        /// </summary>
        public void DisableControl(bool disable)
        {
            DisableWizardSettings(disable);
            DisableWizardPrintComplete(disable);
        }

        public override void EndProcess()
        {
            // Returning to Waiting unlocks the wizard before the base class ends the process and
            // subscribers get OnEndProcess.
            SwithPrintMode(PrintEvvetiaState.Waiting);
            base.EndProcess();
            OnEndProcess();
        }

        private void PrintClick()
        {
            try
            {
                // A journal entry is written before the mode switch; if either step throws, the
                // exception is logged and swallowed, so the mode may stay unchanged.
                AutofacBuilder.Get<LoggerLournalRepository>().Add(LoggerLournal.Set(ActionEnum.StartPrintProcess));
                Logger.LoggerState(this, "Количество бланков - ", true, "Начать печать");
                SwithPrintMode(PrintEvvetiaState.Printing);
            }
            catch (System.Exception e)
            {
                Logger.Error(e);
            }
        }

        private void StopPrint()
        {
            // The mode is saved before pausing so that answering No can restore it.
            PrintEvvetiaState previousState = PrintEvvetiaState;
            // Printing is paused while the confirmation box is open, so RefreshStatusMessage shows
            // "Пауза ..." during the question.
            SwithPrintMode(PrintEvvetiaState.Paused);
            try
            {
                if(MessageBox.Show(this, "Вы действительно хотите прервать процесс печати ЭМ?", "Остановка печати ЭМ", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    Logger.Info("Печать прервана");
                    // Yes moves to Breaked, which unlocks the wizard; No returns to the saved
                    // mode, for example Printing.
                    SwithPrintMode(PrintEvvetiaState.Breaked);
                }
                else
                    SwithPrintMode(previousState);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }
        }

        public void RefreshStatusMessage()
        {
            this.BeginInvoke(() =>
            {
                // Paused wins over the counts: the text stays "Пауза ..." even if nothing is left
                // to print.
                if (PrintEvvetiaState == PrintEvvetiaState.Paused)
                {
                    totalStatus.Text = "Пауза ...";
                    return;
                }
                // With EVVETIAs left and no extra printing the summary shows printed of
                // participants, for example "Напечатано 25 из 40 экземпляров"; extra printing
                // switches to DopPrintSummary, and a remaining count of zero gives the finished
                // text.
                if (Utils.NeedToPrintEvvetiaCount > 0 && Utils.MorePrintCount == 0)
                {
                    totalStatus.Text = String.Format(PrintSummary, Utils.PrintedMainEvvetiaCount + Utils.PrintedAdditionalEvvetiaCount, Core.Loggers.Events.ParticipantsCount);
                }
                else if (Utils.NeedToPrintEvvetiaCount > 0 && Utils.MorePrintCount > 0)
                {
                    totalStatus.Text = DopPrintSummary;
                }
                else if (Utils.NeedToPrintEvvetiaCount == 0)
                {
                    totalStatus.Text = "Печать завершена";
                }
            });
        }

        /// <summary>
        /// The optional name is passed to the CD check control; result stays Cancel unless the
        /// dialog actually returns something.
        /// </summary>
        public DialogResult ReadEvvetiaFromCd(string evvetiaName = null)
        {
            DialogResult result = DialogResult.Cancel;
            this.DoInvoke(() =>
            {
                    var validateEvvetiaOnCd = new CheckEvvetiaOnCdControl(evvetiaName) { Dock = DockStyle.Fill };
                // Both the check control and the dialog form are disposed once the modal dialog
                // closes.
                using (validateEvvetiaOnCd)
                using (var f = UICommon.DialogService.BuilderForm.BuildForm(validateEvvetiaOnCd, "Чтение ЭМ", true))
                    result = f.ShowDialog(this);
            });
            return result;
        }

        public bool AskToContinuePrint(string message, string caption)
        {
            var result = false;
            // Only a Yes answer returns true; No or closing the box returns false.
            this.DoInvoke(() => { result = MessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes; });
            return result;
        }

        public DialogResult ErrorKeyToEvvetia(string evvetiaNumber, EvvetiaHeader evvetiaHeader)
        {
            // The message text is built before the UI lambda runs.
            string evvetiaDecryptErrorMessage = _uiManager.Get301ErrorMessage(evvetiaNumber, evvetiaHeader);

            // Ignore is returned if the dialog never sets a result.
            DialogResult dr = DialogResult.Ignore;
            this.DoInvoke(() =>
            {
                Logger.Info("Код ошибки 301. КИМ не расшифрован.");
                dr = ShowErrors(
                     string.Format(evvetiaDecryptErrorTitle, evvetiaNumber),
                     string.Format(evvetiaDecryptErrorTitle, evvetiaNumber),
                     "Код ошибки 301. КИМ не расшифрован.",
                     evvetiaDecryptErrorMessage
                     );
                // Retry pauses printing through SwithPrintMode; every other answer is only handed
                // back to the caller.
                if (dr == DialogResult.Retry)
                    SwithPrintMode(PrintEvvetiaState.Paused);
            });
            return dr;
        }

        /// <summary>
        /// Checks one EVVETIA against the exam and the container metadata; errorMessage and imgType
        /// are filled only when a check fails.
        /// </summary>
        public DialogResult? CheckEvvetia(ExamInfo examInfo, DataEvvetia evvetia, out string errorMessage, out ImageType imgType)
        {
            errorMessage = null;
            imgType = ImageType.Unloaded;
            // The metadata may be null, in which case the region check below is skipped.
            KeyExchangeMetadata model = AppConfigContainer.GetContainerMetadata();
            String title = null;
            String redText = null;
            String text = null;
            String headerText = null;
            // A key loaded normally is named by its file name; any other key status is reported as
            // a password-based key.
            var usedKey = examInfo.SymmetricKey.Status == KeyLoadStatus.Normal ? Path.GetFileName(examInfo.KeyFileName) : "Ключ по паролю";
            // A missing variant (302) is checked first, then a missing header (306); in both cases
            // the metadata checks are skipped.
            if (evvetia.VariantNotFound)
            {
                title = String.Format("Файл КИМ № {0} не найден.", evvetia.EvvetiaName);
                redText = String.Format("Файл КИМ № {0} не найден.", evvetia.EvvetiaName);
                headerText = "Код ошибки 302.Файл КИМ не найден";
                text = _uiManager.Get302ErrorMessage(evvetia.EvvetiaName);
                errorMessage = "Код ошибки 302.Файл КИМ не найден";
                imgType = ImageType.EvvetiaNotFound;
            }
            else if (evvetia.Header == null)
            {
                title = String.Format("Файл КИМ № {0} повреждён.", evvetia.EvvetiaName);
                redText = String.Format("Файл КИМ № {0} повреждён.", evvetia.EvvetiaName);
                headerText = EvvetiaValidatorMessage.GetByCode(306).ToString();
                text = _uiManager.Get306ErrorMessage(evvetia.EvvetiaName);
                errorMessage = "Неправильный формат файла. Код 306";
                imgType = ImageType.EvvetiaNotFound;
            }
            else
            {
                String errorCode = null;
                // A EVVETIA passes the date check if it matches either the main or the alternative
                // exam date.
                if (evvetia.Header.ExamDate != examInfo.ExamDateDate && evvetia.Header.ExamDate != examInfo.AlternativeExamDate)
                {
                    errorCode = "303";
                    headerText = EvvetiaValidatorMessage.GetByCode(303) + Environment.NewLine;
                }
                if (model != null && evvetia.Header.Region != model.RegionCode)
                {
                    // Codes are collected into one string: a date and subject mismatch gives "303,
                    // 305"; appending to a null string with += yields "304" on its own.
                    errorCode += errorCode == null ? "304" : ", 304";
                    headerText += EvvetiaValidatorMessage.GetByCode(304) + Environment.NewLine;
                }
                if (evvetia.Header.SubjectCode != examInfo.SubjectCode)
                {
                    errorCode += errorCode == null ? "305" : ", 305";
                    headerText += EvvetiaValidatorMessage.GetByCode(305) + Environment.NewLine;
                }

                if (errorCode != null)
                {
                    errorMessage = $"Не соответствует экзамену. Код {errorCode}";
                    imgType = ImageType.EvvetiaNoCompatible;
                }

                // headerText is non-empty only when at least one of 303, 304 or 305 was found, so
                // matching EVVETIAs leave title and text null.
                if (!String.IsNullOrEmpty(headerText))
                {
                    // Region and subject codes are padded to two digits and followed by their
                    // names, for example "07 - name".
                    String region = string.Format("{0} - {1}", evvetia.Header.Region.ToString("00"),
                        evvetia.Header.Region.GetRegionName());
                    String item = string.Format("{0} - {1}", evvetia.Header.SubjectCode.ToString("00"),
                        evvetia.Header.SubjectCode.GetSubjectName());
                    title = String.Format("Файл КИМ № {0} не соответствует экзамену.", evvetia.EvvetiaName);
                    redText = String.Format("Файл КИМ № {0} не соответствует экзамену.", evvetia.EvvetiaName);
                    text = String.Format(MetadataErrorText, errorCode, region, evvetia.Header.ExamDate.ToString("dd.MM.yyyy"), item, evvetia.EvvetiaName, usedKey);
                }
            }

            // The short errorMessage, not the full dialog text, is what gets logged.
            if (!string.IsNullOrEmpty(errorMessage))
                Logger.Info(errorMessage);

            // A null return means the EVVETIA passed every check and no dialog was shown. Otherwise
            // the caller gets the button pressed in EvvetiaErrorForm.
            return string.IsNullOrEmpty(text) ? default(DialogResult?) : ShowErrors(title, redText, headerText, text);
        }

        public DialogResult ShowErrors(string title, string redText, string headerText, string text)
        {
            // Yes is returned if the dialog never sets a result.
            var dr = DialogResult.Yes;
            this.DoInvoke(() =>
            {
                // The error form is disposed as soon as its modal dialog closes.
                using (EvvetiaErrorForm errorForm = new EvvetiaErrorForm(title, redText, headerText, text))
                    dr = errorForm.ShowDialog(this);
            });
            return dr;
        }

        public DialogResult ShowTokenPasswordAlert()
        {
            // Abort is returned if the dialog never sets a result.
            var result = DialogResult.Abort;
            this.DoInvoke(() =>
            {
                var form = UICommon.DialogService.BuilderForm.BuildForm(
                    new TokenPasswordAlert
                    {
                        Dock = DockStyle.Fill,
                        Width = 895,
                        Height = 195
                    }, "Повторный ввод пароля к токену", true, null, false
                    );
                form.FormBorderStyle = FormBorderStyle.FixedSingle;
                form.WindowState = FormWindowState.Normal;
                form.StartPosition = FormStartPosition.CenterScreen;
                // With no control box the dialog cannot be closed from its title bar.
                form.ControlBox = false;
                form.AutoSize = true;
                result = form.ShowDialog(this);
            });
            return result;
        }

        /// <summary>
        /// The queue gets the items first; the bar is then set from the Utils counts at the time
        /// the queued lambda runs.
        /// </summary>
        public void BindPrintedItems(List<PrintDocumentInfo> printings)
        {
            printEvvetiaQueue.AddRange(printings);
            this.BeginInvoke(() =>
            {
                // Maximum is set before Value and is printed plus remaining, so Value cannot
                // exceed it: 10 printed and 5 remaining give Maximum 15 and Value 10.
                fullBar.Maximum = Utils.PrintedMainEvvetiaCount + Utils.PrintedAdditionalEvvetiaCount + Utils.NeedToPrintEvvetiaCount;
                fullBar.Value = Utils.PrintedMainEvvetiaCount + Utils.PrintedAdditionalEvvetiaCount;
            });
        }

        public void SetCurrentItemStatus(PrintDocumentInfo info)
        {
            // The queue row changes first, then Utils.Refresh runs before RefreshEvvetiaCounts
            // reads the counts from Utils.
            printEvvetiaQueue.UpdateItem(info);
            Utils.Refresh();
            RefreshEvvetiaCounts();
        }

        public void DeleteDocumentFromPrinter()
        {
            // The view only raises the event; subscribers decide what removing the document means.
            OnDeleteDocumentFromPrinter();
        }

        public void OnEnableSettings()
        {
            this.DoInvoke(() =>
            {
                // A direct cast, so ParentForm must either implement IAccessSettings or be null; a
                // null parent form is skipped.
                var access = (IAccessSettings)ParentForm;
                if (access != null) access.On();
            });
        }

        public void PrinterNotFound(string message)
        {
            this.DoInvoke(() => MessageBox.Show(this, message, "Ошибка при обращении к принтеру", MessageBoxButtons.OK, MessageBoxIcon.Error));
        }

        public void InitPackages(Controls.ReservedPackage[] controls)
        {
            this.DoInvoke(() =>
            {
                // Clearing first replaces the whole set of package controls instead of adding to
                // it.
                pnlReservedPackage.Controls.Clear();
                pnlReservedPackage.Controls.AddRange(controls);
            });
        }

        public void ShowReservePackages(bool visible)
        {
            this.DoInvoke(() =>
            {
                // The packages panel starts hidden in the designer and is shown only through this
                // call.
                pnlReservePackages.Visible = visible;
            });
        }
    }
}
