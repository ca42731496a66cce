namespace Evvetia.Print.Client.Core.Wizard.Controls
{
    partial class AuditoriumControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuditoriumControl));
            this.label1 = new System.Windows.Forms.Label();
            this.lbl_RegionName = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.tb_MSUCode = new Evvetia.Common.Controls.NumericTextBox();
            this.tb_RegionCode = new Evvetia.Common.Controls.NumericTextBox();
            this.tb_StationCode = new Evvetia.Common.Controls.NumericTextBox();
            this.ntbPositionNumber = new Evvetia.Common.Controls.NumericTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tableLayoutPanelBuffered1 = new TableLayoutPanelBuffered();
            this.ntbAuditoryNumb = new Evvetia.Common.Controls.NumericTextBox();
            this.lblAuditoryNumb = new System.Windows.Forms.Label();
            this.lblRegionChangeAttention = new System.Windows.Forms.Label();
            this.chkIsReserve = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanelBuffered1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Tahoma", 8.3F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(3, 79);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 32);
            this.label1.TabIndex = 49;
            this.label1.Text = "Код МСУ:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbl_RegionName
            // 
            this.lbl_RegionName.AutoSize = true;
            this.lbl_RegionName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_RegionName.Location = new System.Drawing.Point(187, 0);
            this.lbl_RegionName.Name = "lbl_RegionName";
            this.lbl_RegionName.Size = new System.Drawing.Size(320, 32);
            this.lbl_RegionName.TabIndex = 48;
            this.lbl_RegionName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label11.Font = new System.Drawing.Font("Tahoma", 8.3F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label11.Location = new System.Drawing.Point(3, 111);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(124, 32);
            this.label11.TabIndex = 47;
            this.label11.Text = "Код ППЭ:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label12.Font = new System.Drawing.Font("Tahoma", 8.3F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label12.Location = new System.Drawing.Point(3, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(124, 32);
            this.label12.TabIndex = 46;
            this.label12.Text = "Код региона:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tb_MSUCode
            // 
            this.tb_MSUCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.tb_MSUCode.Location = new System.Drawing.Point(133, 82);
            this.tb_MSUCode.MaxLength = 3;
            this.tb_MSUCode.MaxValue = 0;
            this.tb_MSUCode.Name = "tb_MSUCode";
            this.tb_MSUCode.NullValue = null;
            this.tb_MSUCode.Pattern = "000";
            this.tb_MSUCode.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tb_MSUCode.Size = new System.Drawing.Size(48, 26);
            this.tb_MSUCode.TabIndex = 44;
            this.tb_MSUCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tb_MSUCode.Value = 0;
            this.tb_MSUCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_MSUCode_KeyPress);
            this.tb_MSUCode.Validated += new System.EventHandler(this.tb_MSUCode_Validated);
            // 
            // tb_RegionCode
            // 
            this.tb_RegionCode.Location = new System.Drawing.Point(133, 3);
            this.tb_RegionCode.MaxLength = 2;
            this.tb_RegionCode.MaxValue = 0;
            this.tb_RegionCode.Name = "tb_RegionCode";
            this.tb_RegionCode.NullValue = null;
            this.tb_RegionCode.Pattern = "00";
            this.tb_RegionCode.Size = new System.Drawing.Size(48, 26);
            this.tb_RegionCode.TabIndex = 43;
            this.tb_RegionCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tb_RegionCode.Value = 0;
            this.tb_RegionCode.Validated += new System.EventHandler(this.tb_RegionCode_Validated);
            // 
            // tb_StationCode
            // 
            this.tb_StationCode.Location = new System.Drawing.Point(133, 114);
            this.tb_StationCode.MaxLength = 4;
            this.tb_StationCode.MaxValue = 0;
            this.tb_StationCode.Name = "tb_StationCode";
            this.tb_StationCode.NullValue = null;
            this.tb_StationCode.Pattern = "0000";
            this.tb_StationCode.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.tb_StationCode.Size = new System.Drawing.Size(48, 26);
            this.tb_StationCode.TabIndex = 45;
            this.tb_StationCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.tb_StationCode.Value = 0;
            this.tb_StationCode.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_StationCode_KeyPress);
            this.tb_StationCode.Validated += new System.EventHandler(this.tb_StationCode_Validated);
            // 
            // ntbPositionNumber
            // 
            this.ntbPositionNumber.Location = new System.Drawing.Point(133, 146);
            this.ntbPositionNumber.MaxLength = 3;
            this.ntbPositionNumber.MaxValue = 0;
            this.ntbPositionNumber.Name = "ntbPositionNumber";
            this.ntbPositionNumber.NullValue = null;
            this.ntbPositionNumber.Pattern = "000";
            this.ntbPositionNumber.Size = new System.Drawing.Size(48, 26);
            this.ntbPositionNumber.TabIndex = 51;
            this.ntbPositionNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ntbPositionNumber.Value = 0;
            this.ntbPositionNumber.Validated += new System.EventHandler(this.ntbPositionNumber_Validated);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.3F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(3, 143);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(124, 32);
            this.label2.TabIndex = 50;
            this.label2.Text = "№ компьютера:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label3.Location = new System.Drawing.Point(187, 143);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(320, 20);
            this.label3.TabIndex = 79;
            this.label3.Text = "Введите уникальный для ППЭ № компьютера.";
            this.label3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // tableLayoutPanelBuffered1
            // 
            this.tableLayoutPanelBuffered1.AutoSize = true;
            this.tableLayoutPanelBuffered1.ColumnCount = 4;
            this.tableLayoutPanelBuffered1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelBuffered1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelBuffered1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelBuffered1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelBuffered1.Controls.Add(this.ntbAuditoryNumb, 1, 5);
            this.tableLayoutPanelBuffered1.Controls.Add(this.lblAuditoryNumb, 0, 5);
            this.tableLayoutPanelBuffered1.Controls.Add(this.label12, 0, 0);
            this.tableLayoutPanelBuffered1.Controls.Add(this.lbl_RegionName, 2, 0);
            this.tableLayoutPanelBuffered1.Controls.Add(this.label3, 2, 4);
            this.tableLayoutPanelBuffered1.Controls.Add(this.lblRegionChangeAttention, 0, 1);
            this.tableLayoutPanelBuffered1.Controls.Add(this.ntbPositionNumber, 1, 4);
            this.tableLayoutPanelBuffered1.Controls.Add(this.tb_RegionCode, 1, 0);
            this.tableLayoutPanelBuffered1.Controls.Add(this.label2, 0, 4);
            this.tableLayoutPanelBuffered1.Controls.Add(this.chkIsReserve, 2, 5);
            this.tableLayoutPanelBuffered1.Controls.Add(this.tb_StationCode, 1, 3);
            this.tableLayoutPanelBuffered1.Controls.Add(this.tb_MSUCode, 1, 2);
            this.tableLayoutPanelBuffered1.Controls.Add(this.label1, 0, 2);
            this.tableLayoutPanelBuffered1.Controls.Add(this.label11, 0, 3);
            this.tableLayoutPanelBuffered1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelBuffered1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelBuffered1.Name = "tableLayoutPanelBuffered1";
            this.tableLayoutPanelBuffered1.RowCount = 6;
            this.tableLayoutPanelBuffered1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelBuffered1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelBuffered1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelBuffered1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelBuffered1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelBuffered1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelBuffered1.Size = new System.Drawing.Size(543, 207);
            this.tableLayoutPanelBuffered1.TabIndex = 81;
            // 
            // ntbAuditoryNumb
            // 
            this.ntbAuditoryNumb.Location = new System.Drawing.Point(133, 178);
            this.ntbAuditoryNumb.MaxLength = 4;
            this.ntbAuditoryNumb.MaxValue = 0;
            this.ntbAuditoryNumb.Name = "ntbAuditoryNumb";
            this.ntbAuditoryNumb.NullValue = null;
            this.ntbAuditoryNumb.Pattern = "0000";
            this.ntbAuditoryNumb.Size = new System.Drawing.Size(48, 26);
            this.ntbAuditoryNumb.TabIndex = 82;
            this.ntbAuditoryNumb.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.ntbAuditoryNumb.Value = 0;
            this.ntbAuditoryNumb.Validated += new System.EventHandler(this.ntbAuditoryNumb_Validated);
            // 
            // lblAuditoryNumb
            // 
            this.lblAuditoryNumb.AutoSize = true;
            this.lblAuditoryNumb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAuditoryNumb.Font = new System.Drawing.Font("Tahoma", 8.3F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblAuditoryNumb.Location = new System.Drawing.Point(3, 175);
            this.lblAuditoryNumb.Name = "lblAuditoryNumb";
            this.lblAuditoryNumb.Size = new System.Drawing.Size(124, 32);
            this.lblAuditoryNumb.TabIndex = 81;
            this.lblAuditoryNumb.Text = "№ аудитории:";
            this.lblAuditoryNumb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblRegionChangeAttention
            // 
            this.tableLayoutPanelBuffered1.SetColumnSpan(this.lblRegionChangeAttention, 4);
            this.lblRegionChangeAttention.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRegionChangeAttention.Location = new System.Drawing.Point(3, 32);
            this.lblRegionChangeAttention.Name = "lblRegionChangeAttention";
            this.lblRegionChangeAttention.Size = new System.Drawing.Size(537, 47);
            this.lblRegionChangeAttention.TabIndex = 80;
            this.lblRegionChangeAttention.Text = resources.GetString("lblRegionChangeAttention.Text");
            this.lblRegionChangeAttention.Visible = false;
            // 
            // chkIsReserve
            // 
            this.chkIsReserve.AutoSize = true;
            this.chkIsReserve.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkIsReserve.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.chkIsReserve.Location = new System.Drawing.Point(187, 178);
            this.chkIsReserve.Name = "chkIsReserve";
            this.chkIsReserve.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.chkIsReserve.Size = new System.Drawing.Size(320, 26);
            this.chkIsReserve.TabIndex = 83;
            this.chkIsReserve.Text = "Резервная станция";
            this.chkIsReserve.UseVisualStyleBackColor = true;
            this.chkIsReserve.CheckedChanged += new System.EventHandler(this.chkIsReserve_CheckedChanged);
            // 
            // AuditoriumControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanelBuffered1);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "AuditoriumControl";
            this.Size = new System.Drawing.Size(543, 207);
            this.tableLayoutPanelBuffered1.ResumeLayout(false);
            this.tableLayoutPanelBuffered1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Evvetia.Common.Controls.NumericTextBox tb_MSUCode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbl_RegionName;
        private Evvetia.Common.Controls.NumericTextBox tb_RegionCode;
        private Evvetia.Common.Controls.NumericTextBox tb_StationCode;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private Evvetia.Common.Controls.NumericTextBox ntbPositionNumber;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private TableLayoutPanelBuffered tableLayoutPanelBuffered1;
        private Evvetia.Common.Controls.NumericTextBox ntbAuditoryNumb;
        private System.Windows.Forms.Label lblAuditoryNumb;
        private System.Windows.Forms.CheckBox chkIsReserve;
        private System.Windows.Forms.Label lblRegionChangeAttention;
    }
}
