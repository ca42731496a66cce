/*
 * A wizard page that plays an exam audio file and holds the user on the page while it plays. Each
 * player state change reaches two handlers in turn: SaveStatistic stores playback timestamps in
 * the exam info, then a UI handler locks or unlocks navigation, switches the parent form's access
 * settings and logs the change. A presenter drives the page through the public methods, and the
 * buttons and link report back only through the four events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Extensions;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Client.Core.Wizard.Controls;
using Evvetia.Print.Client.Core.Wizard.Dialogs;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Client.Core.Core.Common;
using Evvetia.Print.Client.Core.Core.Loggers;
using UICommon;


namespace Evvetia.Print.Client.Core.Wizard.View
{
    public class ListeningView: WizardViewBase, IListeningView
    {
        private IContainer components;
        private Panel panel11;
        private Button btn_CompleteExam;
        private Button btnBack;
        private Label label1;
        private Player player1;
        private Panel pnlState;
        private FlowLayoutPanel _flpMain;
        private Button btnToScan;
        private TableLayoutPanel tlpBackTpPreparePrint;
        private Label label2;
        private LinkLabel lnkBackToPreparePrint;

        /// <summary>
        /// Three events start with an empty handler so they can be raised without a null check;
        /// OnPrintPreparation has none, so it is raised with ?.Invoke.
        /// </summary>
        public event Action OnBack = () => { };

        public event Action OnCompleteExam = () => { };

        public event Action OnScan = () => { };

        public event Action OnPrintPreparation;

        public ListeningView()
        {
            InitializeComponent();
            var uiManager = AutofacBuilder.Get<IUIManager>();
            // Replaces the designer caption of label2 with the text supplied by the UI manager.
            label2.Text = uiManager.ListeningTryAgainText;

            // Handlers run in subscription order, so the timestamps are saved before the buttons
            // and access settings change.
            player1.ChangeState += SaveStatistic;
            player1.ChangeState += e =>
            {
                this.DoInvoke(() =>
                {
                    // Navigation is possible only while paused: Play disables all three buttons,
                    // Paused enables them, and any other state also disables them.
                    btn_CompleteExam.Enabled = e == ButtonStateEnum.Paused;
                    btnBack.Enabled = e == ButtonStateEnum.Paused;
                    btnToScan.Enabled = e == ButtonStateEnum.Paused;
                    // The result is null when the view has no parent form, and then access
                    // settings are left untouched; On runs when paused, Of in every other state.
                    var settings = (IAccessSettings)this.ParentForm;
                    if (settings != null)
                    {
                        if (e == ButtonStateEnum.Paused)
                            settings.On();
                        else
                            settings.Of();
                    }

                    // Only Play is logged as a start; every other state is logged as a suspension,
                    // with the current file name.
                    AutofacBuilder.Get<ILogger>().Info($"{(e == ButtonStateEnum.Play ? "Начало" : "Приостановление")} воспроизведения {ListeningContainer.FileName}");
                });
            };
        }

        /// <summary>
        /// Scan and exam completion share one screen position, so exactly one of them is shown.
        /// </summary>
        public void SetButtons(bool isScanAllowed)
        {
            btnToScan.Visible = isScanAllowed;
            btn_CompleteExam.Visible = !isScanAllowed;
        }

        /// <summary>
        /// Trace: Play at 10:00 sets First and Last to 10:00, a pause at 10:05 sets Stop, and Play
        /// at 10:07 changes only Last. The info is saved after every change and nothing happens
        /// when no exam info exists.
        /// </summary>
        private void SaveStatistic(ButtonStateEnum state)
        {
            var info = Core.Loggers.Events.GetExamInfo();
            if (info != null)
            {
                var dt = DateTime.Now;
                if (state == ButtonStateEnum.Play)
                {
                    if (info.FirstPlaybackTime == null)
                        info.FirstPlaybackTime = dt;
                    info.LastPlaybackTime = dt;
                }
                else
                {
                    info.StopPlaybackTime = dt;
                }

                Core.Loggers.Events.SaveAuditoriumInfo(info, true);
            }
        }

        public void SetDevice(string device)
        {
            player1.SetDevice(device);
        }

        public void Start(byte[] file, float volume)
        {
            player1.Start(file, volume);
        }

        public void Stop()
        {
            // The pause is recorded only if the player was playing, so stopping an idle player
            // keeps the earlier stop time.
            var playing = player1.State == ButtonStateEnum.Play;
            player1.Stop();
            if (playing)
                SaveStatistic(ButtonStateEnum.Paused);
        }

        public void AddMessage(Control item)
        {
            this.DoInvoke(() => _flpMain.Controls.Add(item));
        }

        public void ClearMessages()
        {
            this.DoInvoke(() => _flpMain.Controls.Clear());
        }

        public void SetVisiblePrintPrepartion(bool visible)
        {
            // The hint and link row is hidden in the designer and shown only through this call.
            this.DoInvoke(() => tlpBackTpPreparePrint.Visible = visible);
        }

        private void btn_CompleteExam_Click(object sender, EventArgs e)
        {
            var questionControl = new SettingsQuestionControl { Dock = DockStyle.Fill };
            // OnCompleteExam is raised only when the confirmation dialog returns OK.
            var f = DialogService.BuilderForm.BuildForm(questionControl, "Завершение экзамена", true, questionControl.btn_OK, false);

            if (f.ShowDialog(this) == DialogResult.OK)
                OnCompleteExam();
        }


        private void btn_AdditionalPrint_Click(object sender, EventArgs e)
        {
            OnBack();
        }

        /// <summary>
        /// Returns false when the user cancels the warning shown during playback. Otherwise it
        /// stops the player and records a pause, even if nothing was playing.
        /// </summary>
        private bool Continue()
        {
            if (player1.State == ButtonStateEnum.Play
                && MessageBox.Show("Внимание! В данный момент воспроизводится\nаудиозапись. В случае изменения настроек или перехода на другую\nстраницу воспроизведение будет приостановлено.",
                       @"Внимание", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
            {
                return false;
            }
            player1.Stop();
            SaveStatistic(ButtonStateEnum.Paused);
            return true;
        }

        private void btnToScan_Click(object sender, EventArgs e)
        {
            OnScan?.Invoke();
        }

        private void lnkBackToPreparePrint_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            OnPrintPreparation?.Invoke();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ListeningView));
            panel11 = new Panel();
            btnToScan = new Button();
            pnlState = new Panel();
            _flpMain = new FlowLayoutPanel();
            player1 = new Player();
            label1 = new Label();
            btn_CompleteExam = new Button();
            btnBack = new Button();
            label2 = new Label();
            tlpBackTpPreparePrint = new TableLayoutPanel();
            lnkBackToPreparePrint = new LinkLabel();
            panel11.SuspendLayout();
            pnlState.SuspendLayout();
            tlpBackTpPreparePrint.SuspendLayout();
            SuspendLayout();

            panel11.BackColor = Color.Transparent;
            panel11.BorderStyle = BorderStyle.FixedSingle;
            panel11.Controls.Add(tlpBackTpPreparePrint);
            panel11.Controls.Add(btnToScan);
            panel11.Controls.Add(pnlState);
            panel11.Controls.Add(player1);
            panel11.Controls.Add(label1);
            panel11.Controls.Add(btn_CompleteExam);
            panel11.Controls.Add(btnBack);
            panel11.Dock = DockStyle.Fill;
            panel11.Location = new Point(0, 0);
            panel11.Name = "panel11";
            panel11.Padding = new Padding(12, 11, 12, 11);
            panel11.Size = new Size(872, 605);
            panel11.TabIndex = 9;

            btnToScan.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnToScan.BackColor = SystemColors.Control;
            btnToScan.DialogResult = DialogResult.OK;
            btnToScan.Font = new Font("Tahoma", 18F, FontStyle.Regular, GraphicsUnit.Point, 204);
            btnToScan.Location = new Point(534, 542);
            btnToScan.Name = "btnToScan";
            btnToScan.Padding = new Padding(5, 0, 5, 0);
            btnToScan.Size = new Size(320, 50);
            btnToScan.TabIndex = 26;
            btnToScan.Text = "Сканирование";
            btnToScan.UseVisualStyleBackColor = false;
            btnToScan.Click += btnToScan_Click;

            pnlState.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pnlState.Controls.Add(_flpMain);
            pnlState.Location = new Point(18, 147);
            pnlState.Name = "pnlState";
            pnlState.Size = new Size(837, 47);
            pnlState.TabIndex = 25;

            _flpMain.AutoSize = true;
            _flpMain.BackColor = Color.White;
            _flpMain.BorderStyle = BorderStyle.FixedSingle;
            _flpMain.Dock = DockStyle.Fill;
            _flpMain.FlowDirection = FlowDirection.TopDown;
            _flpMain.Location = new Point(0, 0);
            _flpMain.MinimumSize = new Size(2, 45);
            _flpMain.Name = "_flpMain";
            _flpMain.Size = new Size(837, 47);
            _flpMain.TabIndex = 24;
            _flpMain.WrapContents = false;

            player1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            player1.CurrentTime = TimeSpan.Parse("00:00:00");
            player1.Device = 0;
            player1.Location = new Point(15, 250);
            player1.Name = "player1";
            player1.Position = 0;
            player1.Size = new Size(840, 36);
            player1.TabIndex = 22;

            label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            label1.Location = new Point(15, 11);
            label1.Name = "label1";
            label1.Size = new Size(840, 121);
            label1.TabIndex = 21;
            label1.Text = resources.GetString("label1.Text");

            btn_CompleteExam.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btn_CompleteExam.BackColor = Color.Salmon;
            btn_CompleteExam.DialogResult = DialogResult.OK;
            btn_CompleteExam.Font = new Font("Tahoma", 18F, FontStyle.Regular, GraphicsUnit.Point, 204);
            btn_CompleteExam.Location = new Point(534, 542);
            btn_CompleteExam.Name = "btn_CompleteExam";
            btn_CompleteExam.Padding = new Padding(5, 0, 5, 0);
            btn_CompleteExam.Size = new Size(321, 50);
            btn_CompleteExam.TabIndex = 20;
            btn_CompleteExam.Text = "Экзамен завершен";
            btn_CompleteExam.UseVisualStyleBackColor = false;
            btn_CompleteExam.Click += btn_CompleteExam_Click;

            btnBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnBack.BackColor = SystemColors.Control;
            btnBack.DialogResult = DialogResult.OK;
            btnBack.Font = new Font("Tahoma", 18F, FontStyle.Regular, GraphicsUnit.Point, 204);
            btnBack.Location = new Point(15, 542);
            btnBack.Name = "btnBack";
            btnBack.Padding = new Padding(5, 0, 5, 0);
            btnBack.Size = new Size(320, 50);
            btnBack.TabIndex = 16;
            btnBack.Text = "Назад";
            btnBack.UseVisualStyleBackColor = false;
            btnBack.Click += btn_AdditionalPrint_Click;

            label2.AutoSize = true;
            label2.Dock = DockStyle.Fill;
            label2.Location = new Point(3, 0);
            label2.Margin = new Padding(3, 0, 0, 0);
            label2.Name = "label2";
            label2.Size = new Size(406, 14);
            label2.TabIndex = 27;
            label2.Text = "Загрузите задание повторно и перейдите к аудированию без печати.";

            tlpBackTpPreparePrint.AutoSize = true;
            tlpBackTpPreparePrint.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tlpBackTpPreparePrint.ColumnCount = 2;
            tlpBackTpPreparePrint.ColumnStyles.Add(new ColumnStyle());
            tlpBackTpPreparePrint.ColumnStyles.Add(new ColumnStyle());
            tlpBackTpPreparePrint.Controls.Add(label2, 0, 0);
            tlpBackTpPreparePrint.Controls.Add(lnkBackToPreparePrint, 1, 0);
            tlpBackTpPreparePrint.Location = new Point(18, 211);
            tlpBackTpPreparePrint.Name = "tlpBackTpPreparePrint";
            tlpBackTpPreparePrint.RowCount = 1;
            tlpBackTpPreparePrint.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tlpBackTpPreparePrint.Size = new Size(529, 14);
            tlpBackTpPreparePrint.TabIndex = 28;
            tlpBackTpPreparePrint.Visible = false;

            lnkBackToPreparePrint.AutoSize = true;
            lnkBackToPreparePrint.Dock = DockStyle.Left;
            lnkBackToPreparePrint.Location = new Point(409, 0);
            lnkBackToPreparePrint.Margin = new Padding(0, 0, 3, 0);
            lnkBackToPreparePrint.Name = "lnkBackToPreparePrint";
            lnkBackToPreparePrint.Size = new Size(117, 14);
            lnkBackToPreparePrint.TabIndex = 28;
            lnkBackToPreparePrint.TabStop = true;
            lnkBackToPreparePrint.Text = "Перейти к загрузке";
            lnkBackToPreparePrint.LinkClicked += lnkBackToPreparePrint_LinkClicked;

            AutoScaleDimensions = new SizeF(7F, 14F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.Transparent;
            Controls.Add(panel11);
            DoubleBuffered = true;
            Font = new Font("Tahoma", 9F, FontStyle.Regular, GraphicsUnit.Point, 204);
            Name = "ListeningView";
            Size = new Size(872, 605);
            panel11.ResumeLayout(false);
            panel11.PerformLayout();
            pnlState.ResumeLayout(false);
            pnlState.PerformLayout();
            tlpBackTpPreparePrint.ResumeLayout(false);
            tlpBackTpPreparePrint.PerformLayout();
            ResumeLayout(false);
        }
    }
}
