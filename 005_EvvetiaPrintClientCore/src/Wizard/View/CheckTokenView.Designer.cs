namespace Evvetia.Print.Client.Core.Wizard.View
{
    partial class CheckTokenView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.pnlListening = new System.Windows.Forms.Panel();
            this.lb_SaveOgg = new System.Windows.Forms.LinkLabel();
            this._icMessages = new UICommon.ItemsContainer();
            this.llSkipPrinting = new System.Windows.Forms.LinkLabel();
            this.btnDecriptListening = new System.Windows.Forms.Button();
            this.btn_Print = new System.Windows.Forms.Button();
            this.panel11 = new System.Windows.Forms.Panel();
            this.tlpAdditionalPrint = new System.Windows.Forms.TableLayoutPanel();
            this.lbl_Additional = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tb_AdditionalPrint = new Evvetia.Common.Controls.NumericTextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tb_ParticipantsCount = new Evvetia.Common.Controls.NumericTextBox();
            this.lbl_CountError = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.lbl_InfoCount = new System.Windows.Forms.Label();
            this.lblParticipantCount = new System.Windows.Forms.Label();
            this.panel9 = new System.Windows.Forms.Panel();
            this.pnl_ContainerSelection = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pnl_Additional = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tokenValidationControl1 = new Evvetia.Print.Client.Core.Wizard.Controls.TokenValidationControl();
            this.panel8.SuspendLayout();
            this.panel7.SuspendLayout();
            this.pnlListening.SuspendLayout();
            this.panel11.SuspendLayout();
            this.tlpAdditionalPrint.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.Transparent;
            this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel8.Controls.Add(this.panel7);
            this.panel8.Controls.Add(this.panel11);
            this.panel8.Controls.Add(this.panel9);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(0, 0);
            this.panel8.Name = "panel8";
            this.panel8.Padding = new System.Windows.Forms.Padding(12, 11, 12, 11);
            this.panel8.Size = new System.Drawing.Size(1100, 508);
            this.panel8.TabIndex = 20;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.pnlListening);
            this.panel7.Controls.Add(this.btn_Print);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel7.Location = new System.Drawing.Point(12, 303);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(1074, 192);
            this.panel7.TabIndex = 18;
            // 
            // pnlListening
            // 
            this.pnlListening.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlListening.Controls.Add(this.panel2);
            this.pnlListening.Controls.Add(this._icMessages);
            this.pnlListening.Controls.Add(this.btnDecriptListening);
            this.pnlListening.Location = new System.Drawing.Point(4, 6);
            this.pnlListening.Name = "pnlListening";
            this.pnlListening.Padding = new System.Windows.Forms.Padding(5, 10, 0, 0);
            this.pnlListening.Size = new System.Drawing.Size(1067, 181);
            this.pnlListening.TabIndex = 27;
            // 
            // lb_SaveOgg
            // 
            this.lb_SaveOgg.AutoSize = true;
            this.lb_SaveOgg.Dock = System.Windows.Forms.DockStyle.Left;
            this.lb_SaveOgg.Location = new System.Drawing.Point(330, 0);
            this.lb_SaveOgg.Name = "lb_SaveOgg";
            this.lb_SaveOgg.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lb_SaveOgg.Size = new System.Drawing.Size(195, 18);
            this.lb_SaveOgg.TabIndex = 31;
            this.lb_SaveOgg.TabStop = true;
            this.lb_SaveOgg.Text = "Скачать аудиоматериалы";
            this.lb_SaveOgg.Visible = false;
            this.lb_SaveOgg.Click += new System.EventHandler(this.lb_SaveOgg_Click);
            // 
            // _icMessages
            // 
            this._icMessages.BackColor = System.Drawing.Color.White;
            this._icMessages.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._icMessages.DisableSelection = false;
            this._icMessages.Dock = System.Windows.Forms.DockStyle.Top;
            this._icMessages.Location = new System.Drawing.Point(5, 40);
            this._icMessages.Margin = new System.Windows.Forms.Padding(4);
            this._icMessages.MaximumSize = new System.Drawing.Size(915, 87);
            this._icMessages.MinimumSize = new System.Drawing.Size(915, 87);
            this._icMessages.MultiSelect = true;
            this._icMessages.Name = "_icMessages";
            this._icMessages.Size = new System.Drawing.Size(915, 87);
            this._icMessages.TabIndex = 30;
            this._icMessages.VisibleStationCode = false;
            // 
            // llSkipPrinting
            // 
            this.llSkipPrinting.AutoSize = true;
            this.llSkipPrinting.Dock = System.Windows.Forms.DockStyle.Left;
            this.llSkipPrinting.Location = new System.Drawing.Point(0, 0);
            this.llSkipPrinting.Name = "llSkipPrinting";
            this.llSkipPrinting.Size = new System.Drawing.Size(330, 18);
            this.llSkipPrinting.TabIndex = 29;
            this.llSkipPrinting.TabStop = true;
            this.llSkipPrinting.Text = "Перейти к воспроизведению аудио без печати";
            this.llSkipPrinting.Visible = false;
            this.llSkipPrinting.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llSkipPrinting_LinkClicked);
            // 
            // btnDecriptListening
            // 
            this.btnDecriptListening.BackColor = System.Drawing.SystemColors.Control;
            this.btnDecriptListening.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnDecriptListening.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnDecriptListening.Font = new System.Drawing.Font("Tahoma", 9F);
            this.btnDecriptListening.Location = new System.Drawing.Point(5, 10);
            this.btnDecriptListening.MaximumSize = new System.Drawing.Size(224, 30);
            this.btnDecriptListening.MinimumSize = new System.Drawing.Size(224, 30);
            this.btnDecriptListening.Name = "btnDecriptListening";
            this.btnDecriptListening.Size = new System.Drawing.Size(224, 30);
            this.btnDecriptListening.TabIndex = 28;
            this.btnDecriptListening.Text = "Загрузить аудиоматериалы";
            this.btnDecriptListening.UseVisualStyleBackColor = false;
            this.btnDecriptListening.Click += new System.EventHandler(this.btnDecriptListening_Click);
            // 
            // btn_Print
            // 
            this.btn_Print.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btn_Print.BackColor = System.Drawing.SystemColors.Control;
            this.btn_Print.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Print.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btn_Print.Location = new System.Drawing.Point(417, 193);
            this.btn_Print.Name = "btn_Print";
            this.btn_Print.Size = new System.Drawing.Size(180, 50);
            this.btn_Print.TabIndex = 15;
            this.btn_Print.Text = "Печать ЭМ";
            this.btn_Print.UseVisualStyleBackColor = false;
            this.btn_Print.Click += new System.EventHandler(this.btn_Print_Click);
            // 
            // panel11
            // 
            this.panel11.AutoSize = true;
            this.panel11.Controls.Add(this.tlpAdditionalPrint);
            this.panel11.Controls.Add(this.tableLayoutPanel1);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel11.Location = new System.Drawing.Point(12, 97);
            this.panel11.Name = "panel11";
            this.panel11.Padding = new System.Windows.Forms.Padding(0, 10, 0, 0);
            this.panel11.Size = new System.Drawing.Size(1074, 206);
            this.panel11.TabIndex = 8;
            // 
            // tlpAdditionalPrint
            // 
            this.tlpAdditionalPrint.AutoSize = true;
            this.tlpAdditionalPrint.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tlpAdditionalPrint.ColumnCount = 2;
            this.tlpAdditionalPrint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 440F));
            this.tlpAdditionalPrint.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpAdditionalPrint.Controls.Add(this.lbl_Additional, 0, 1);
            this.tlpAdditionalPrint.Controls.Add(this.label4, 0, 0);
            this.tlpAdditionalPrint.Controls.Add(this.tb_AdditionalPrint, 1, 0);
            this.tlpAdditionalPrint.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpAdditionalPrint.Location = new System.Drawing.Point(0, 141);
            this.tlpAdditionalPrint.Name = "tlpAdditionalPrint";
            this.tlpAdditionalPrint.RowCount = 2;
            this.tlpAdditionalPrint.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpAdditionalPrint.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpAdditionalPrint.Size = new System.Drawing.Size(1074, 65);
            this.tlpAdditionalPrint.TabIndex = 23;
            // 
            // lbl_Additional
            // 
            this.lbl_Additional.AutoSize = true;
            this.tlpAdditionalPrint.SetColumnSpan(this.lbl_Additional, 2);
            this.lbl_Additional.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_Additional.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbl_Additional.ForeColor = System.Drawing.Color.Red;
            this.lbl_Additional.Location = new System.Drawing.Point(3, 40);
            this.lbl_Additional.Name = "lbl_Additional";
            this.lbl_Additional.Padding = new System.Windows.Forms.Padding(5, 0, 0, 2);
            this.lbl_Additional.Size = new System.Drawing.Size(1068, 25);
            this.lbl_Additional.TabIndex = 20;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label4.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label4.Location = new System.Drawing.Point(3, 0);
            this.label4.Name = "label4";
            this.label4.Padding = new System.Windows.Forms.Padding(5, 0, 0, 2);
            this.label4.Size = new System.Drawing.Size(434, 40);
            this.label4.TabIndex = 18;
            this.label4.Text = "Количество ЭМ для дополнительной печати:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tb_AdditionalPrint
            // 
            this.tb_AdditionalPrint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tb_AdditionalPrint.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.tb_AdditionalPrint.Location = new System.Drawing.Point(443, 3);
            this.tb_AdditionalPrint.MaxLength = 4;
            this.tb_AdditionalPrint.MaxValue = 0;
            this.tb_AdditionalPrint.Name = "tb_AdditionalPrint";
            this.tb_AdditionalPrint.NullValue = null;
            this.tb_AdditionalPrint.Pattern = null;
            this.tb_AdditionalPrint.Size = new System.Drawing.Size(67, 34);
            this.tb_AdditionalPrint.TabIndex = 19;
            this.tb_AdditionalPrint.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tb_AdditionalPrint.Value = 0;
            this.tb_AdditionalPrint.TextChanged += new System.EventHandler(this.tb_AdditionalPrint_TextChanged);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 140F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 300F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.tb_ParticipantsCount, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.lbl_CountError, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lbl_InfoCount, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblParticipantCount, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 10);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1074, 131);
            this.tableLayoutPanel1.TabIndex = 22;
            // 
            // tb_ParticipantsCount
            // 
            this.tb_ParticipantsCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tb_ParticipantsCount.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.tb_ParticipantsCount.Location = new System.Drawing.Point(443, 42);
            this.tb_ParticipantsCount.MaxLength = 4;
            this.tb_ParticipantsCount.MaxValue = 0;
            this.tb_ParticipantsCount.Name = "tb_ParticipantsCount";
            this.tb_ParticipantsCount.NullValue = null;
            this.tb_ParticipantsCount.Pattern = null;
            this.tb_ParticipantsCount.Size = new System.Drawing.Size(67, 34);
            this.tb_ParticipantsCount.TabIndex = 18;
            this.tb_ParticipantsCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tb_ParticipantsCount.Value = 0;
            this.tb_ParticipantsCount.TextChanged += new System.EventHandler(this.tb_ParticipantsCount_TextChanged);
            // 
            // lbl_CountError
            // 
            this.lbl_CountError.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lbl_CountError, 3);
            this.lbl_CountError.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_CountError.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbl_CountError.ForeColor = System.Drawing.Color.Red;
            this.lbl_CountError.Location = new System.Drawing.Point(3, 113);
            this.lbl_CountError.Name = "lbl_CountError";
            this.lbl_CountError.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lbl_CountError.Size = new System.Drawing.Size(1068, 18);
            this.lbl_CountError.TabIndex = 20;
            this.lbl_CountError.Visible = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label5.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label5.Location = new System.Drawing.Point(3, 0);
            this.label5.Name = "label5";
            this.label5.Padding = new System.Windows.Forms.Padding(4, 0, 0, 3);
            this.label5.Size = new System.Drawing.Size(134, 39);
            this.label5.TabIndex = 19;
            this.label5.Text = "Параметры печати";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbl_InfoCount
            // 
            this.lbl_InfoCount.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lbl_InfoCount, 2);
            this.lbl_InfoCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_InfoCount.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbl_InfoCount.Location = new System.Drawing.Point(3, 39);
            this.lbl_InfoCount.Name = "lbl_InfoCount";
            this.lbl_InfoCount.Padding = new System.Windows.Forms.Padding(5, 0, 0, 2);
            this.lbl_InfoCount.Size = new System.Drawing.Size(434, 74);
            this.lbl_InfoCount.TabIndex = 17;
            this.lbl_InfoCount.Text = "Введите фактическое количество участников экзамена, \r\nвключая удаленных и не закончивших экзамен по уважительной причине, \r\nи нажмите кнопку «Печать ЭМ».";
            // 
            // lblParticipantCount
            // 
            this.lblParticipantCount.AutoSize = true;
            this.lblParticipantCount.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblParticipantCount.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblParticipantCount.Location = new System.Drawing.Point(143, 0);
            this.lblParticipantCount.Name = "lblParticipantCount";
            this.lblParticipantCount.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.lblParticipantCount.Size = new System.Drawing.Size(294, 39);
            this.lblParticipantCount.TabIndex = 21;
            this.lblParticipantCount.Text = "(распределено участников: #)";
            this.lblParticipantCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel9
            // 
            this.panel9.AutoSize = true;
            this.panel9.Controls.Add(this.pnl_ContainerSelection);
            this.panel9.Controls.Add(this.panel1);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel9.Location = new System.Drawing.Point(12, 11);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(1074, 86);
            this.panel9.TabIndex = 6;
            // 
            // pnl_ContainerSelection
            // 
            this.pnl_ContainerSelection.AutoSize = true;
            this.pnl_ContainerSelection.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl_ContainerSelection.Location = new System.Drawing.Point(0, 81);
            this.pnl_ContainerSelection.Name = "pnl_ContainerSelection";
            this.pnl_ContainerSelection.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.pnl_ContainerSelection.Size = new System.Drawing.Size(1074, 5);
            this.pnl_ContainerSelection.TabIndex = 8;
            this.pnl_ContainerSelection.Visible = false;
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.Controls.Add(this.tokenValidationControl1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1074, 81);
            this.panel1.TabIndex = 7;
            // 
            // pnl_Additional
            // 
            this.pnl_Additional.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl_Additional.Location = new System.Drawing.Point(12, 688);
            this.pnl_Additional.Name = "pnl_Additional";
            this.pnl_Additional.Size = new System.Drawing.Size(1074, 100);
            this.pnl_Additional.TabIndex = 9;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lb_SaveOgg);
            this.panel2.Controls.Add(this.llSkipPrinting);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(5, 127);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1062, 29);
            this.panel2.TabIndex = 32;
            // 
            // tokenValidationControl1
            // 
            this.tokenValidationControl1.AutoSize = true;
            this.tokenValidationControl1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tokenValidationControl1.BackColor = System.Drawing.Color.Transparent;
            this.tokenValidationControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tokenValidationControl1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.tokenValidationControl1.Location = new System.Drawing.Point(0, 0);
            this.tokenValidationControl1.Name = "tokenValidationControl1";
            this.tokenValidationControl1.Size = new System.Drawing.Size(1074, 81);
            this.tokenValidationControl1.TabIndex = 0;
            this.tokenValidationControl1.WithoutKey = false;
            // 
            // CheckTokenView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panel8);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "CheckTokenView";
            this.Size = new System.Drawing.Size(1100, 508);
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.pnlListening.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel11.PerformLayout();
            this.tlpAdditionalPrint.ResumeLayout(false);
            this.tlpAdditionalPrint.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Label lbl_CountError;
        private System.Windows.Forms.Label label5;
        private Evvetia.Common.Controls.NumericTextBox tb_ParticipantsCount;
        private System.Windows.Forms.Label lbl_InfoCount;
        private System.Windows.Forms.Panel pnl_Additional;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Button btn_Print;
        private System.Windows.Forms.Label lbl_Additional;
        private Evvetia.Common.Controls.NumericTextBox tb_AdditionalPrint;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel pnl_ContainerSelection;
        private System.Windows.Forms.Panel panel1;
        private Evvetia.Print.Client.Core.Wizard.Controls.TokenValidationControl tokenValidationControl1;
        private System.Windows.Forms.Label lblParticipantCount;
        private System.Windows.Forms.Panel pnlListening;
        private System.Windows.Forms.LinkLabel llSkipPrinting;
        private System.Windows.Forms.Button btnDecriptListening;
        private UICommon.ItemsContainer _icMessages;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tlpAdditionalPrint;
        private System.Windows.Forms.LinkLabel lb_SaveOgg;
        private System.Windows.Forms.Panel panel2;
    }
}
