/*
 * A presenter sets a PrintEvvetiaState value, and the setter chooses one helper that restyles the
 * Print and Stop buttons. Clicks only raise OnPrint or OnBreake and change no button state
 * themselves. The buttons therefore change only when the next state value is assigned.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Clients.Common.ContainerControls;
using Evvetia.Print.Client.Core.Wizard.Enum;

namespace Evvetia.Print.Client.Core.Wizard.Controls
{
    /// <summary>
    /// Start and Stop controls for a print run. PrintEvvetiaState is set-only and drives the enabled
    /// state, visibility, colour and text of the buttons.
    /// </summary>
    public class PrintEvvetiaButtons : UserControl
    {
        private IContainer components;
        private Button btn_Pause;
        private Button btn_StopPrint;
        private Button btn_Print;
        private ExtendControlsEnableOgeEge extendControlsEnableOgeEge1;
        private ExtendControlsOgeEge extendControlsOgeEge1;

        public PrintEvvetiaButtons()
        {
            InitializeComponent();
        }

        public event Action OnPrint;
        public event Action OnBreake;

        public PrintEvvetiaState PrintEvvetiaState
        {
            set
            {
                // Waiting and Exit both call PrintGreen(true), which makes Print green and enabled
                // and hides Stop. Only Waiting restores the start caption, so Exit keeps the
                // caption set before it. Any value not listed leaves the buttons unchanged.
                switch (value)
                {
                    case PrintEvvetiaState.Waiting:
                        PrintGreen(true);
                        btn_Print.Text = "Начать печать";
                        break;
                    case PrintEvvetiaState.Paused:
                        // PausePrint(false) enables Print and shows Stop disabled, which is the
                        // same result as Breaked.
                        PausePrint(false);
                        break;
                    case PrintEvvetiaState.Printing:
                        PrintingStateButtons();
                        break;
                    case PrintEvvetiaState.Breaked:
                        BreakeStateButtons();
                        break;
                    case PrintEvvetiaState.Exit:
                        PrintGreen(true);
                        break;
                    default:
                        return;
                }
            }
        }

        private void BreakeStateButtons()
        {
            btn_Print.BackColor = Color.FromArgb(192, 255, 192);
            btn_StopPrint.Visible = true;
            btn_StopPrint.Enabled = false;
            btn_Print.Enabled = true;
            btn_Print.Text = "Продолжить";
        }

        /// <summary>
        /// While printing, only Stop can be pressed, and Print already carries the continue caption
        /// for the next pause.
        /// </summary>
        private void PrintingStateButtons()
        {
            btn_Print.BackColor = Color.FromArgb(192, 255, 192);
            btn_StopPrint.Visible = true;
            btn_StopPrint.Enabled = true;
            btn_Print.Enabled = false;
            btn_Print.Text = "Продолжить";
        }

        /// <summary>
        /// With false, Print is disabled in the control colour and Stop is visible and enabled. The
        /// caption is never changed here.
        /// </summary>
        private void PrintGreen(bool waiting)
        {
            btn_Print.BackColor = waiting ? Color.FromArgb(192, 255, 192) : SystemColors.Control;
            DisableButtons(!waiting);
            btn_StopPrint.Visible = !waiting;
        }

        /// <summary>
        /// A true argument disables Print and enables Stop, and false does the reverse, because the
        /// value goes straight into DisableButtons.
        /// </summary>
        public void PausePrint(bool enable)
        {
            btn_Print.BackColor = Color.FromArgb(192, 255, 192);
            DisableButtons(enable);
            btn_StopPrint.Visible = true;
            btn_Print.Text = "Продолжить";
        }

        /// <summary>
        /// Print and Stop always receive opposite enabled values here.
        /// </summary>
        private void DisableButtons(bool disable)
        {
            btn_Print.Enabled = !disable;
            btn_StopPrint.Enabled = disable;
        }

        private void btn_Print_Click(object sender, EventArgs e)
        {
            OnPrint?.Invoke();
        }

        private void btn_StopPrint_Click(object sender, EventArgs e)
        {
            OnBreake?.Invoke();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// All three buttons dock left, and the last one added docks first, so Print sits leftmost,
        /// then Stop, then Pause, matching their Location values.
        /// </summary>
        private void InitializeComponent()
        {
            btn_Pause = new Button();
            btn_StopPrint = new Button();
            btn_Print = new Button();
            extendControlsEnableOgeEge1 = new ExtendControlsEnableOgeEge();
            extendControlsOgeEge1 = new ExtendControlsOgeEge();
            SuspendLayout();

            btn_Pause.BackColor = SystemColors.Control;
            btn_Pause.DialogResult = DialogResult.Cancel;
            btn_Pause.Dock = DockStyle.Left;
            btn_Pause.Enabled = false;
            btn_Pause.Font = new Font("Tahoma", 18F, FontStyle.Regular, GraphicsUnit.Point, 204);
            btn_Pause.Location = new Point(440, 0);
            btn_Pause.MaximumSize = new Size(220, 50);
            btn_Pause.MinimumSize = new Size(220, 50);
            btn_Pause.Name = "btn_Pause";
            btn_Pause.Size = new Size(220, 50);
            btn_Pause.TabIndex = 24;
            btn_Pause.Text = "Пауза";
            btn_Pause.UseVisualStyleBackColor = false;
            btn_Pause.Visible = false;

            btn_StopPrint.BackColor = SystemColors.Control;
            btn_StopPrint.DialogResult = DialogResult.Cancel;
            btn_StopPrint.Dock = DockStyle.Left;
            btn_StopPrint.Enabled = false;
            btn_StopPrint.Font = new Font("Tahoma", 18F, FontStyle.Regular, GraphicsUnit.Point, 204);
            btn_StopPrint.Location = new Point(220, 0);
            btn_StopPrint.MaximumSize = new Size(220, 50);
            btn_StopPrint.MinimumSize = new Size(220, 50);
            btn_StopPrint.Name = "btn_StopPrint";
            btn_StopPrint.Size = new Size(220, 50);
            btn_StopPrint.TabIndex = 23;
            btn_StopPrint.Text = "Прервать печать";
            btn_StopPrint.UseVisualStyleBackColor = false;
            btn_StopPrint.Visible = false;
            btn_StopPrint.Click += btn_StopPrint_Click;

            btn_Print.BackColor = Color.FromArgb(192, 255, 192);
            btn_Print.DialogResult = DialogResult.Cancel;
            btn_Print.Dock = DockStyle.Left;
            btn_Print.Font = new Font("Tahoma", 18F, FontStyle.Regular, GraphicsUnit.Point, 204);
            btn_Print.Location = new Point(0, 0);
            btn_Print.MaximumSize = new Size(220, 50);
            btn_Print.MinimumSize = new Size(220, 50);
            btn_Print.Name = "btn_Print";
            btn_Print.Size = new Size(220, 50);
            btn_Print.TabIndex = 22;
            btn_Print.Text = "Начать печать";
            btn_Print.UseVisualStyleBackColor = false;
            btn_Print.Click += btn_Print_Click;

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(btn_Pause);
            Controls.Add(btn_StopPrint);
            Controls.Add(btn_Print);
            Name = "PrintEvvetiaButtons";
            Size = new Size(669, 55);
            ResumeLayout(false);
        }
    }
}
