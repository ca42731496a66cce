namespace Evvetia.Print.Client.Core.Wizard.Controls
{
    partial class TestScanControl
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
            this.lb_TestScanInfo = new System.Windows.Forms.Label();
            this.btnTestScan = new RedButton();
            this.lblError = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lb_TestScanInfo
            // 
            this.lb_TestScanInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.lb_TestScanInfo.ForeColor = System.Drawing.Color.Red;
            this.lb_TestScanInfo.Location = new System.Drawing.Point(0, 30);
            this.lb_TestScanInfo.MaximumSize = new System.Drawing.Size(391, 0);
            this.lb_TestScanInfo.Name = "lb_TestScanInfo";
            this.lb_TestScanInfo.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.lb_TestScanInfo.Size = new System.Drawing.Size(391, 0);
            this.lb_TestScanInfo.TabIndex = 61;
            this.lb_TestScanInfo.Text = "Проведите тестовое сканирование, сохраните пакет с результатами и передайте в РЦОИ.";
            // 
            // btnTestScan
            // 
            this.btnTestScan.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnTestScan.BorderColor = System.Drawing.Color.Black;
            this.btnTestScan.BorderStyle = System.Windows.Forms.ButtonBorderStyle.Solid;
            this.btnTestScan.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnTestScan.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTestScan.Location = new System.Drawing.Point(0, 2);
            this.btnTestScan.MaximumSize = new System.Drawing.Size(195, 28);
            this.btnTestScan.MinimumSize = new System.Drawing.Size(195, 28);
            this.btnTestScan.Name = "btnTestScan";
            this.btnTestScan.Size = new System.Drawing.Size(195, 28);
            this.btnTestScan.TabIndex = 62;
            this.btnTestScan.Text = "Тестовое сканирование";
            this.btnTestScan.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTestScan.UseVisualStyleBackColor = false;
            this.btnTestScan.Click += new System.EventHandler(this.btnTestScan_Click);
            // 
            // lblError
            // 
            this.lblError.AutoSize = true;
            this.lblError.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(0, 43);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(350, 26);
            this.lblError.TabIndex = 63;
            this.lblError.Text = "Для тестового сканирования необходимо использовать страницу, \r\nнапечатанную при проверке границ печати на данной станции.";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Top;
            this.label2.Location = new System.Drawing.Point(0, 30);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(465, 13);
            this.label2.TabIndex = 64;
            this.label2.Text = "Выполните тестовое сканирование страницы, напечатанной при проверке границ печати.";
            // 
            // TestScanControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lb_TestScanInfo);
            this.Controls.Add(this.btnTestScan);
            this.MinimumSize = new System.Drawing.Size(500, 0);
            this.Name = "TestScanControl";
            this.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.Size = new System.Drawing.Size(500, 71);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lb_TestScanInfo;
        private RedButton btnTestScan;
        private System.Windows.Forms.Label lblError;
        private System.Windows.Forms.Label label2;
    }
}
