/*
 * Shows a wizard step for checking the token before printing and for entering participant counts,
 * then raises events that a presenter subscribed to the view handles (print, go to listening, load
 * or save audio). Validation reads the shared state in Core.Loggers.Events: the main participant
 * count, any pending additional print, and whether listening is used. The text-box handlers and
 * EndProcess call RefreshTokenStatus. It checks the entered count against a limit, writes valid
 * counts back to Events, and finishes through ValidateForm and SetStepCompleted, which colour the
 * buttons and set the step's completion state. SetupForm should run before the user edits
 * anything, because it loads the stored counts and lock states.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Controls;
using Evvetia.Common.Extensions;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Common.Services;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard.Controls;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Loggers;
using Evvetia.Print.Datasource.Repository;
using UICommon;
using Item = UICommon.Item;

namespace Evvetia.Print.Client.Core.Wizard.View
{
    public partial class CheckTokenView : WizardViewBase, ICheckTokenView, IAutoRegystry<ICheckTokenView>
    {
        private readonly IPrintPrepareUiManager _uiManager;

        /// <summary>
        /// These events start with an empty handler, so the view can raise them without a null
        /// check. OnSaveOgg has no default handler and is raised with ?. instead.
        /// </summary>
        public event Action OnPrint = () => { };
        public event Action OnCheckToken = () => { };
        public event Action OnGoToListening = () => { };
        public event Action OnDecriptListening = () => { };
        public event Action OnPaintView = () => { };
        public event Action OnSaveOgg;

        public CheckTokenView(IPrintPrepareUiManager uiManager)
        {
            _uiManager = uiManager;
            InitializeComponent();

            // A validated token only completes the step if the rest of the form also passes
            // ValidateForm. A token error always marks the step incomplete.
            tokenValidationControl1.TokenValidated += () => SetStepCompleted(ValidateForm(false));
            tokenValidationControl1.TokenError += () => SetStepCompleted(false);
            // Pressing refresh disables audio loading. SetStepCompleted turns it back on only when
            // listening is used and the token image type is Dev.
            tokenValidationControl1.RefreshTokenClick += () => btnDecriptListening.Enabled = false;
            tokenValidationControl1.SetDefaultTokenMessage(uiManager.TokenDefaultMsg);

            _icMessages.DisableSelection = true;
        }

        public void SetupForm(AdditionalPrintInfo additionalPrintInfo)
        {
            tokenValidationControl1.Setup(TokenErrorType.TokenNotCheck);

            var examInfo = Core.Loggers.Events.GetExamInfo();
            lbl_InfoCount.Text = string.Format(_uiManager.ParticipantCountOnSubject, examInfo.GetSubjectName());

            // The handler is unhooked while the stored value is loaded. Otherwise the assignment
            // would run RefreshTokenStatus, which can write the count back or reset it to 0.
            tb_ParticipantsCount.TextChanged -= tb_ParticipantsCount_TextChanged;
            tb_ParticipantsCount.Value = Core.Loggers.Events.ParticipantsCount;
            tb_ParticipantsCount.TextChanged += tb_ParticipantsCount_TextChanged;
            var kimsProcessedExam = Core.Loggers.Events.GetKimsProcessedExam();
            // Once processing of any EVVETIA has started, the main participant count is locked.
            if (kimsProcessedExam.Any())
            {
                tb_ParticipantsCount.Enabled = false;
                lbl_CountError.ForeColor = Color.DimGray;
                lbl_CountError.Text = "(Заблокировано, так как печать ЭМ началась)";
                lbl_CountError.Visible = true;
            }
            else
            {
                tb_ParticipantsCount.Enabled = true;
                lbl_CountError.ForeColor = Color.Red;
                lbl_CountError.Text = "";
                lbl_CountError.Visible = false;
            }


            // The additional-print row is shown only when additional print info was passed in. Its
            // count can be edited only while nothing has been printed for it yet (PrintedCount ==
            // 0).
            tlpAdditionalPrint.Visible = additionalPrintInfo != null;
            if (additionalPrintInfo != null)
            {
                tb_AdditionalPrint.TextChanged -= tb_AdditionalPrint_TextChanged;
                tb_AdditionalPrint.Value = additionalPrintInfo.ParticipantsCount ?? 0;
                tb_AdditionalPrint.Enabled = additionalPrintInfo.PrintedCount == 0;
                tb_AdditionalPrint.TextChanged += tb_AdditionalPrint_TextChanged;
            }

            // This check uses the box's current Enabled state. With no additional print info, that
            // is whatever state an earlier call left behind.
            if (!tb_AdditionalPrint.Enabled)
            {
                lbl_Additional.ForeColor = Color.DimGray;
                lbl_Additional.Text = "(Заблокировано, так как дополнительная печать ЭМ началась)";
                lbl_Additional.Visible = true;
            }
        }

        public override bool ValidateForm(bool showMessages)
        {
            var sb = new StringBuilder();
            // The step can only be completed when the token image type is Dev. Any other type adds
            // the key-activation instruction.
            if (tokenValidationControl1.TokenImageType != ImageType.Dev)
                sb.Append($"{_uiManager.ActivateKeyByToken}\n\n");

            var additionalPrintInfo = Core.Loggers.Events.GetNotCompletedAdditionalPrintInfo();
            // A pending additional print takes priority. Its count is checked instead of the main
            // count, and a null or zero count adds the "count required" message.
            if (((additionalPrintInfo != null ? additionalPrintInfo.ParticipantsCount : Core.Loggers.Events.ParticipantsCount) ?? 0) == 0)
            {
                sb.Append("Необходимо указать количество участников в аудитории. \n\n");
            }

            // An additional count of exactly 0 also raises OnPaintView and adds a separate prompt.
            // A null count does not match here.
            if (additionalPrintInfo?.ParticipantsCount == 0)
            {
                OnPaintViewCall();
                sb.Append("Введите количество ЭМ для дополнительной печати." + "\n\n");
            }

            if (Core.Loggers.Events.UseListening())
            {
                // When listening is used, audio counts as loaded only if the message list has at
                // least one item. btnDecriptListening_Click clears the list, so the step stays
                // incomplete until new items arrive.
                if (_icMessages.DataSource == null || _icMessages.DataSource.Count == 0)
                {
                    sb.Append("Загрузите аудиоматериалы.\n\n");
                }
            }

            // The heading is inserted only when there is at least one problem. With showMessages
            // false, the result just drives SetStepCompleted silently.
            if (sb.Length > 0)
            {
                sb.Insert(0, "Не все действия выполнены:\n\n");
                if (showMessages)
                {
                    MessageBox.Show(this, sb.ToString(),
                        "Не все обязательные действия выполнены", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return false;
            }

            return true;
        }

        public void ShowListening(bool visible)
        {
            this.DoInvoke(() => pnlListening.Visible = visible);
        }

        public void AddMessage(Item item)
        {
            this.DoInvoke(() => _icMessages.AddItems(new[] { item }));
        }

        public void ClearMessages()
        {
            this.DoInvoke(() => _icMessages.Clear());
        }

        public void SkipPrintVisible(bool visible)
        {
            this.DoInvoke(() => llSkipPrinting.Visible = visible);
        }
        public void SaveOggVisible(bool visible)
        {
            // The save-audio link appears only when the UI manager allows saving and the caller
            // asks for it.
            this.DoInvoke(() => lb_SaveOgg.Visible = _uiManager.CanSaveOgg && visible);
        }

        public void RefreshTokenStatus()
        {
            this.DoInvoke(() =>
            {
                var additionalPrintInfo = Core.Loggers.Events.GetNotCompletedAdditionalPrintInfo();
                // This is the default limit for the main count. The additional-print branch
                // replaces it with the remaining capacity.
                var maxCount = AppConfigContainer.GetMaxParticipantCount(15).Value;
                var cdRomUtils = new CdRomUtils(false);
                if (additionalPrintInfo != null)
                {
                    lbl_Additional.Visible = false;
                    var additionalPrintCount = Convert.ToInt32(tb_AdditionalPrint.Value);
                    // The limit for additional print is the configured maximum minus the main and
                    // additional copies already printed. For example, with a maximum of 15, 10
                    // main and 3 additional printed, the limit is 2, so an entry of 3 shows "from
                    // 1 to 2". If the result is 0 or less, 15 is used.
                    maxCount = AppConfigContainer.GetMaxParticipantCount(15).Value
                        - cdRomUtils.PrintedMainEvvetiaCount
                        - cdRomUtils.PrintedAdditionalEvvetiaCount;
                    if (maxCount <= 0)
                        maxCount = 15;
                    if (additionalPrintCount < 1 || additionalPrintCount > maxCount)
                    {
                        lbl_Additional.Visible = true;
                        lbl_Additional.Text = string.Format("В соответствии с рассадкой " + 
                            "количество участников должно быть от 1 до {0}", maxCount);
                        tb_AdditionalPrint.ForeColor = Color.Red;
                    }
                    else
                    {
                        // For a valid count, the label stays visible only to show the "locked"
                        // notice when the box is disabled.
                        lbl_Additional.Visible = !tb_AdditionalPrint.Enabled;
                        tb_AdditionalPrint.ForeColor = Color.Black;
                        // The value is saved and logged only when it differs from the stored one.
                        // Repeated refreshes with the same value write nothing.
                        if (additionalPrintInfo.ParticipantsCount != tb_AdditionalPrint.Value)
                        {
                            additionalPrintInfo.ParticipantsCount = tb_AdditionalPrint.Value;
                            Core.Loggers.Events.SaveAdditionalPrintInfo(additionalPrintInfo);

                            Logger.LoggerState(this, "Events.SaveAdditionalPrintInfo(additional)", true
                                , $"Изменено кол-во ЭМ для дополнительной печати: {tb_AdditionalPrint.Value}");

                            AutofacBuilder.Get<LoggerLournalRepository>().Add(LoggerLournal.Set(ActionEnum.changeAdditionalParticipantsCount
                                , $"Изменено кол-во ЭМ для дополнительной печати: {tb_AdditionalPrint.Value}"));
                        }
                    }
                }
                else
                {
                    var newParticipantCount = Convert.ToInt32(tb_ParticipantsCount.Value);
                    // An out-of-range main count sets the stored count to 0. ValidateForm then
                    // reports the count as missing until a valid value is entered.
                    if (newParticipantCount < 1 || newParticipantCount > maxCount)
                    {
                        lbl_CountError.Visible = true;
                        lbl_CountError.Text = string.Format("В соответствии с рассадкой " +
                            "количество участников должно быть от 1 до {0}", maxCount);
                        Core.Loggers.Events.ParticipantsCount = 0;
                        tb_ParticipantsCount.ForeColor = Color.Red;
                    }
                    else
                    {
                        tb_ParticipantsCount.ForeColor = Color.Black;
                        // если количество участников изменилось и ок
                        if (newParticipantCount != Core.Loggers.Events.ParticipantsCount)
                        {
                            Core.Loggers.Events.ParticipantsCount = newParticipantCount;
                        // The new count is stored right away. Only the logging is handed to
                        // TaskPool.WorkItem.
                        TaskPool.WorkItem(() =>
                            {
                            Logger.LoggerState(this, "Events.ParticipantsCount", true
                                , $"Изменено фактическое кол-во участников {newParticipantCount}");

                            AutofacBuilder.Get<LoggerLournalRepository>().Add(LoggerLournal.Set(ActionEnum.changeParticipantsCount
                                , "Изменено фактическое кол-во участников ", newParticipantCount));
                            });
                        }
                    }
                }

                // Every refresh ends by recomputing completion, so the print button colour follows
                // the current input.
                SetStepCompleted(ValidateForm(false));
            });
        }

        public override void StartProcess()
        {
            base.StartProcess();
            // Printing and token refresh are blocked while a process runs. EndProcess turns them
            // back on and revalidates through RefreshTokenStatus.
            btn_Print.Enabled = false;
            tokenValidationControl1.btn_RefreshToken.Enabled = false;
            
            DisableWizardSettings(true);
        }

        public override void EndProcess()
        {
            base.EndProcess();
            btn_Print.Enabled = true;
            tokenValidationControl1.btn_RefreshToken.Enabled = true;
            RefreshTokenStatus();
            
            DisableWizardSettings(false);
        }

        private void btn_Print_Click(object sender, EventArgs e)
        {
            OnPrint();
        }

        private void OnPaintViewCall() => OnPaintView?.Invoke();

        public override void SetStepCompleted(bool completed)
        {
            base.SetStepCompleted(completed);
            // Green marks the print button as ready. The refresh button is green whenever the
            // token type is not Dev, prompting another check.
            btn_Print.BackColor = completed ? Color.FromArgb(192, 255, 192) : SystemColors.Control;
            tokenValidationControl1.btn_RefreshToken.BackColor =
                tokenValidationControl1.TokenImageType == ImageType.Dev
                    ? SystemColors.Control
                    : Color.FromArgb(192, 255, 192);
            if (Core.Loggers.Events.UseListening())
                btnDecriptListening.Enabled = tokenValidationControl1.TokenImageType == ImageType.Dev;
        }

        private void tb_ParticipantsCount_TextChanged(object sender, EventArgs e)
        {
            tb_ParticipantsCount.ForeColor = Color.Black;
            lbl_CountError.Visible = false;
            RefreshTokenStatus();
        }

        private void tb_AdditionalPrint_TextChanged(object sender, EventArgs e)
        {
            tb_AdditionalPrint.ForeColor = Color.Black;
            lbl_Additional.Visible = false;
            RefreshTokenStatus();
        }

        public void SetValueInLabel(string text)
        {
        }

        public void UpdateConnectToken()
        {
            // After reconnecting, the token must be checked again. The step is forced incomplete
            // and the refresh button is highlighted.
            tokenValidationControl1.UpdateConnectToken();
            SetStepCompleted(false);
            tokenValidationControl1.btn_RefreshToken.BackColor = Color.FromArgb(192, 255, 192);
        }

        public void SetParticipantCount(int? count)
        {
            // A null count shows a dash instead of a number.
            lblParticipantCount.Text = $"(распределено участников: {(!count.HasValue ? "-" : count.ToString())})";
        }

        private void llSkipPrinting_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Skipping print to go to listening needs confirmation. Only an OK result raises
            // OnGoToListening.
            using (var dlg = new ListeningForceRequestForm())
            {
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    OnGoToListening();
            }
        }

        private void btnDecriptListening_Click(object sender, EventArgs e)
        {
            // Old audio messages are cleared before a new load, so ValidateForm only counts
            // messages from this attempt.
            _icMessages.Clear();
            OnDecriptListening();
        }

        private void lb_SaveOgg_Click(object sender, EventArgs e)
        {
            OnSaveOgg?.Invoke();
        }
    }
}
