namespace Evvetia.Print.Client.Core.Wizard.View
{
    partial class EvvetiaWindowView
    {
        /// <summary> 
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
#pragma warning disable
        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
#pragma warning restore
        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.tb_TextError = new System.Windows.Forms.TextBox();
            this._linkShowAdditional = new System.Windows.Forms.LinkLabel();
            this.lbl_Title = new System.Windows.Forms.Label();
            this.lbl_Bold = new System.Windows.Forms.Label();
            this.pnl_YesNoCancel = new System.Windows.Forms.Panel();
            this.button3 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this._pnlShowHide = new System.Windows.Forms.Panel();
            this._tlf = new System.Windows.Forms.TableLayoutPanel();
            this._lblRedText = new System.Windows.Forms.Label();
            this.pnl_YesNoCancel.SuspendLayout();
            this._pnlShowHide.SuspendLayout();
            this._tlf.SuspendLayout();
            this.SuspendLayout();
            // 
            // tb_TextError
            // 
            this.tb_TextError.BackColor = System.Drawing.Color.White;
            this.tb_TextError.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tb_TextError.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.tb_TextError.Location = new System.Drawing.Point(3, 143);
            this.tb_TextError.Multiline = true;
            this.tb_TextError.Name = "tb_TextError";
            this.tb_TextError.ReadOnly = true;
            this.tb_TextError.Size = new System.Drawing.Size(654, 154);
            this.tb_TextError.TabIndex = 1;
            this.tb_TextError.Visible = false;
            // 
            // _linkShowAdditional
            // 
            this._linkShowAdditional.AutoSize = true;
            this._linkShowAdditional.Dock = System.Windows.Forms.DockStyle.Right;
            this._linkShowAdditional.Location = new System.Drawing.Point(537, 0);
            this._linkShowAdditional.Name = "_linkShowAdditional";
            this._linkShowAdditional.Size = new System.Drawing.Size(117, 13);
            this._linkShowAdditional.TabIndex = 5;
            this._linkShowAdditional.TabStop = true;
            this._linkShowAdditional.Text = "+ Печать не началась";
            this._linkShowAdditional.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this._linkShowAdditional_LinkClicked);
            // 
            // lbl_Title
            // 
            this.lbl_Title.AutoSize = true;
            this.lbl_Title.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbl_Title.Location = new System.Drawing.Point(3, 0);
            this.lbl_Title.Name = "lbl_Title";
            this.lbl_Title.Size = new System.Drawing.Size(554, 29);
            this.lbl_Title.TabIndex = 6;
            this.lbl_Title.Text = "ИК с КИМ №565656565656 отправлен на печать";
            // 
            // lbl_Bold
            // 
            this.lbl_Bold.AutoSize = true;
            this.lbl_Bold.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbl_Bold.ForeColor = System.Drawing.Color.Red;
            this.lbl_Bold.Location = new System.Drawing.Point(3, 29);
            this.lbl_Bold.Name = "lbl_Bold";
            this.lbl_Bold.Padding = new System.Windows.Forms.Padding(30, 5, 0, 0);
            this.lbl_Bold.Size = new System.Drawing.Size(525, 28);
            this.lbl_Bold.TabIndex = 12;
            this.lbl_Bold.Text = "е завершения печати.\\nИК напечатан корректно?\\n\\n\"";
            // 
            // pnl_YesNoCancel
            // 
            this.pnl_YesNoCancel.Controls.Add(this.button3);
            this.pnl_YesNoCancel.Controls.Add(this.button6);
            this.pnl_YesNoCancel.Location = new System.Drawing.Point(3, 60);
            this.pnl_YesNoCancel.Name = "pnl_YesNoCancel";
            this.pnl_YesNoCancel.Size = new System.Drawing.Size(654, 51);
            this.pnl_YesNoCancel.TabIndex = 13;
            // 
            // button3
            // 
            this.button3.BackColor = System.Drawing.SystemColors.Control;
            this.button3.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.button3.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.button3.Location = new System.Drawing.Point(134, 8);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(95, 35);
            this.button3.TabIndex = 6;
            this.button3.Text = "Нет";
            this.button3.UseVisualStyleBackColor = false;
            // 
            // button6
            // 
            this.button6.BackColor = System.Drawing.Color.FromArgb(192, 255, 192);
            this.button6.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.button6.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.button6.Location = new System.Drawing.Point(33, 8);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(95, 35);
            this.button6.TabIndex = 4;
            this.button6.Text = "Да";
            this.button6.UseVisualStyleBackColor = false;
            // 
            // _pnlShowHide
            // 
            this._pnlShowHide.Controls.Add(this._linkShowAdditional);
            this._pnlShowHide.Location = new System.Drawing.Point(3, 117);
            this._pnlShowHide.Name = "_pnlShowHide";
            this._pnlShowHide.Size = new System.Drawing.Size(654, 20);
            this._pnlShowHide.TabIndex = 14;
            // 
            // _tlf
            // 
            this._tlf.AutoSize = true;
            this._tlf.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tlf.ColumnCount = 1;
            this._tlf.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tlf.Controls.Add(this.tb_TextError, 0, 4);
            this._tlf.Controls.Add(this.lbl_Title, 0, 0);
            this._tlf.Controls.Add(this.lbl_Bold, 0, 1);
            this._tlf.Controls.Add(this.pnl_YesNoCancel, 0, 2);
            this._tlf.Controls.Add(this._pnlShowHide, 0, 3);
            this._tlf.Dock = System.Windows.Forms.DockStyle.Top;
            this._tlf.Location = new System.Drawing.Point(5, 5);
            this._tlf.Name = "_tlf";
            this._tlf.RowCount = 5;
            this._tlf.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlf.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlf.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlf.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlf.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tlf.Size = new System.Drawing.Size(660, 300);
            this._tlf.TabIndex = 21;
            // 
            // _lblRedText
            // 
            this._lblRedText.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this._lblRedText.AutoSize = true;
            this._lblRedText.Font = new System.Drawing.Font("Tahoma", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._lblRedText.ForeColor = System.Drawing.Color.Red;
            this._lblRedText.Location = new System.Drawing.Point(296, 0);
            this._lblRedText.Name = "_lblRedText";
            this._lblRedText.Size = new System.Drawing.Size(101, 29);
            this._lblRedText.TabIndex = 11;
            this._lblRedText.Text = "RedText\r\n";
            // 
            // EvvetiaWindowView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._tlf);
            this.Name = "EvvetiaWindowView";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(670, 608);
            this.pnl_YesNoCancel.ResumeLayout(false);
            this._pnlShowHide.ResumeLayout(false);
            this._pnlShowHide.PerformLayout();
            this._tlf.ResumeLayout(false);
            this._tlf.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TextBox tb_TextError;
        private System.Windows.Forms.LinkLabel _linkShowAdditional;
        private System.Windows.Forms.Label lbl_Title;
        private System.Windows.Forms.Label lbl_Bold;
        private System.Windows.Forms.Panel pnl_YesNoCancel;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.Panel _pnlShowHide;
        private System.Windows.Forms.TableLayoutPanel _tlf;
        private System.Windows.Forms.Label _lblRedText;
    }
}
