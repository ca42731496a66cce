namespace Evvetia.Print.Client.Core.Wizard.View
{
    partial class PrintEvvetiaView
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Код, автоматически созданный конструктором компонентов

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel8 = new System.Windows.Forms.Panel();
            this.pntl = new System.Windows.Forms.Panel();
            this.printEvvetiaQueue = new Evvetia.Print.Client.Core.Wizard.Controls.PrintEvvetiaQueue();
            this.panel11 = new System.Windows.Forms.Panel();
            this.fullBar = new System.Windows.Forms.ProgressBar();
            this.panel10 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.totalStatus = new System.Windows.Forms.Label();
            this.panel9 = new System.Windows.Forms.Panel();
            this.printEvvetiaButtons1 = new Evvetia.Print.Client.Core.Wizard.Controls.PrintEvvetiaButtons();
            this.panel12 = new System.Windows.Forms.Panel();
            this.tb_EvvetiaOnDisk = new System.Windows.Forms.TextBox();
            this.tb_PrintedEvvetiaFromDisk = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tb_AvailableEvvetia = new System.Windows.Forms.TextBox();
            this.lbl_AvailableEvvetia = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.lbl_EvvetiaCount = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lbl_Printed = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.lbl_NeedToPrintEvvetia = new System.Windows.Forms.Label();
            this.pnlReservePackages = new System.Windows.Forms.Panel();
            this.pnlReservedPackage = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.panel8.SuspendLayout();
            this.pntl.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel7.SuspendLayout();
            this.pnlReservePackages.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel8
            // 
            this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel8.Controls.Add(this.pntl);
            this.panel8.Controls.Add(this.panel11);
            this.panel8.Controls.Add(this.panel10);
            this.panel8.Controls.Add(this.panel9);
            this.panel8.Controls.Add(this.pnlReservePackages);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel8.Location = new System.Drawing.Point(0, 0);
            this.panel8.Name = "panel8";
            this.panel8.Padding = new System.Windows.Forms.Padding(10, 10, 10, 0);
            this.panel8.Size = new System.Drawing.Size(1100, 640);
            this.panel8.TabIndex = 22;
            // 
            // pntl
            // 
            this.pntl.Controls.Add(this.printEvvetiaQueue);
            this.pntl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pntl.Location = new System.Drawing.Point(10, 204);
            this.pntl.Name = "pntl";
            this.pntl.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.pntl.Size = new System.Drawing.Size(1078, 283);
            this.pntl.TabIndex = 3;
            // 
            // printEvvetiaQueue
            // 
            this.printEvvetiaQueue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.printEvvetiaQueue.Location = new System.Drawing.Point(0, 5);
            this.printEvvetiaQueue.Name = "printEvvetiaQueue";
            this.printEvvetiaQueue.ShowBreakAfterPrint = false;
            this.printEvvetiaQueue.Size = new System.Drawing.Size(1078, 273);
            this.printEvvetiaQueue.TabIndex = 5;
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.fullBar);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel11.Location = new System.Drawing.Point(10, 176);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(1078, 28);
            this.panel11.TabIndex = 2;
            // 
            // fullBar
            // 
            this.fullBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.fullBar.Location = new System.Drawing.Point(0, 3);
            this.fullBar.Name = "fullBar";
            this.fullBar.Size = new System.Drawing.Size(1078, 25);
            this.fullBar.TabIndex = 2;
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.label7);
            this.panel10.Controls.Add(this.totalStatus);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel10.Location = new System.Drawing.Point(10, 150);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(1078, 26);
            this.panel10.TabIndex = 1;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(-3, 9);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(92, 14);
            this.label7.TabIndex = 4;
            this.label7.Text = "Статус печати:";
            // 
            // totalStatus
            // 
            this.totalStatus.AutoSize = true;
            this.totalStatus.Location = new System.Drawing.Point(95, 9);
            this.totalStatus.Name = "totalStatus";
            this.totalStatus.Size = new System.Drawing.Size(0, 14);
            this.totalStatus.TabIndex = 3;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.printEvvetiaButtons1);
            this.panel9.Controls.Add(this.panel12);
            this.panel9.Controls.Add(this.panel7);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel9.Location = new System.Drawing.Point(10, 10);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(1078, 140);
            this.panel9.TabIndex = 0;
            // 
            // printEvvetiaButtons1
            // 
            this.printEvvetiaButtons1.Dock = System.Windows.Forms.DockStyle.Left;
            this.printEvvetiaButtons1.Location = new System.Drawing.Point(0, 80);
            this.printEvvetiaButtons1.Name = "printEvvetiaButtons1";
            this.printEvvetiaButtons1.Size = new System.Drawing.Size(1058, 60);
            this.printEvvetiaButtons1.TabIndex = 24;
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.tb_EvvetiaOnDisk);
            this.panel12.Controls.Add(this.tb_PrintedEvvetiaFromDisk);
            this.panel12.Controls.Add(this.label9);
            this.panel12.Controls.Add(this.tb_AvailableEvvetia);
            this.panel12.Controls.Add(this.lbl_AvailableEvvetia);
            this.panel12.Controls.Add(this.label5);
            this.panel12.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel12.Location = new System.Drawing.Point(0, 36);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(1078, 44);
            this.panel12.TabIndex = 23;
            // 
            // tb_EvvetiaOnDisk
            // 
            this.tb_EvvetiaOnDisk.Location = new System.Drawing.Point(163, 10);
            this.tb_EvvetiaOnDisk.Name = "tb_EvvetiaOnDisk";
            this.tb_EvvetiaOnDisk.ReadOnly = true;
            this.tb_EvvetiaOnDisk.Size = new System.Drawing.Size(40, 22);
            this.tb_EvvetiaOnDisk.TabIndex = 37;
            this.tb_EvvetiaOnDisk.Text = "0";
            this.tb_EvvetiaOnDisk.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // tb_PrintedEvvetiaFromDisk
            // 
            this.tb_PrintedEvvetiaFromDisk.Location = new System.Drawing.Point(437, 10);
            this.tb_PrintedEvvetiaFromDisk.Name = "tb_PrintedEvvetiaFromDisk";
            this.tb_PrintedEvvetiaFromDisk.ReadOnly = true;
            this.tb_PrintedEvvetiaFromDisk.Size = new System.Drawing.Size(40, 22);
            this.tb_PrintedEvvetiaFromDisk.TabIndex = 36;
            this.tb_PrintedEvvetiaFromDisk.Text = "0";
            this.tb_PrintedEvvetiaFromDisk.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(214, 13);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(211, 14);
            this.label9.TabIndex = 35;
            this.label9.Text = "Из них напечатано (успешно/брак):";
            // 
            // tb_AvailableEvvetia
            // 
            this.tb_AvailableEvvetia.Location = new System.Drawing.Point(656, 10);
            this.tb_AvailableEvvetia.Name = "tb_AvailableEvvetia";
            this.tb_AvailableEvvetia.ReadOnly = true;
            this.tb_AvailableEvvetia.Size = new System.Drawing.Size(40, 22);
            this.tb_AvailableEvvetia.TabIndex = 34;
            this.tb_AvailableEvvetia.Text = "0";
            this.tb_AvailableEvvetia.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // lbl_AvailableEvvetia
            // 
            this.lbl_AvailableEvvetia.AutoSize = true;
            this.lbl_AvailableEvvetia.Location = new System.Drawing.Point(-3, 13);
            this.lbl_AvailableEvvetia.Name = "lbl_AvailableEvvetia";
            this.lbl_AvailableEvvetia.Size = new System.Drawing.Size(115, 14);
            this.lbl_AvailableEvvetia.TabIndex = 33;
            this.lbl_AvailableEvvetia.Text = "Всего найдено ЭМ:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(488, 13);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(134, 14);
            this.label5.TabIndex = 31;
            this.label5.Text = "Доступно для печати:";
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.lbl_EvvetiaCount);
            this.panel7.Controls.Add(this.label2);
            this.panel7.Controls.Add(this.lbl_Printed);
            this.panel7.Controls.Add(this.label1);
            this.panel7.Controls.Add(this.label8);
            this.panel7.Controls.Add(this.lbl_NeedToPrintEvvetia);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Name = "panel7";
            this.panel7.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.panel7.Size = new System.Drawing.Size(1078, 36);
            this.panel7.TabIndex = 22;
            // 
            // lbl_EvvetiaCount
            // 
            this.lbl_EvvetiaCount.AutoSize = true;
            this.lbl_EvvetiaCount.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_EvvetiaCount.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbl_EvvetiaCount.Location = new System.Drawing.Point(191, 5);
            this.lbl_EvvetiaCount.Name = "lbl_EvvetiaCount";
            this.lbl_EvvetiaCount.Size = new System.Drawing.Size(20, 22);
            this.lbl_EvvetiaCount.TabIndex = 38;
            this.lbl_EvvetiaCount.Text = "0";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Left;
            this.label2.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label2.Location = new System.Drawing.Point(163, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(28, 22);
            this.label2.TabIndex = 37;
            this.label2.Text = "из";
            // 
            // lbl_Printed
            // 
            this.lbl_Printed.AutoSize = true;
            this.lbl_Printed.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_Printed.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbl_Printed.Location = new System.Drawing.Point(143, 5);
            this.lbl_Printed.Name = "lbl_Printed";
            this.lbl_Printed.Size = new System.Drawing.Size(20, 22);
            this.lbl_Printed.TabIndex = 36;
            this.lbl_Printed.Text = "0";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label1.Location = new System.Drawing.Point(0, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(143, 22);
            this.label1.TabIndex = 35;
            this.label1.Text = "Напечатано ЭМ:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Dock = System.Windows.Forms.DockStyle.Right;
            this.label8.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label8.Location = new System.Drawing.Point(870, 5);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(188, 22);
            this.label8.TabIndex = 33;
            this.label8.Text = "Осталось напечатать:";
            // 
            // lbl_NeedToPrintEvvetia
            // 
            this.lbl_NeedToPrintEvvetia.AutoSize = true;
            this.lbl_NeedToPrintEvvetia.Dock = System.Windows.Forms.DockStyle.Right;
            this.lbl_NeedToPrintEvvetia.Font = new System.Drawing.Font("Tahoma", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lbl_NeedToPrintEvvetia.Location = new System.Drawing.Point(1058, 5);
            this.lbl_NeedToPrintEvvetia.Name = "lbl_NeedToPrintEvvetia";
            this.lbl_NeedToPrintEvvetia.Size = new System.Drawing.Size(20, 22);
            this.lbl_NeedToPrintEvvetia.TabIndex = 32;
            this.lbl_NeedToPrintEvvetia.Text = "0";
            // 
            // pnlReservePackages
            // 
            this.pnlReservePackages.Controls.Add(this.pnlReservedPackage);
            this.pnlReservePackages.Controls.Add(this.label3);
            this.pnlReservePackages.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlReservePackages.Location = new System.Drawing.Point(10, 487);
            this.pnlReservePackages.Name = "pnlReservePackages";
            this.pnlReservePackages.Size = new System.Drawing.Size(1078, 151);
            this.pnlReservePackages.TabIndex = 5;
            this.pnlReservePackages.Visible = false;
            // 
            // pnlReservedPackage
            // 
            this.pnlReservedPackage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlReservedPackage.AutoScroll = true;
            this.pnlReservedPackage.BackColor = System.Drawing.Color.White;
            this.pnlReservedPackage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlReservedPackage.Location = new System.Drawing.Point(0, 22);
            this.pnlReservedPackage.Name = "pnlReservedPackage";
            this.pnlReservedPackage.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.pnlReservedPackage.Size = new System.Drawing.Size(1078, 117);
            this.pnlReservedPackage.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3.Location = new System.Drawing.Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
            this.label3.Size = new System.Drawing.Size(228, 19);
            this.label3.TabIndex = 6;
            this.label3.Text = "Сведения об использованных пакетах:";
            // 
            // PrintEvvetiaView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panel8);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "PrintEvvetiaView";
            this.Size = new System.Drawing.Size(1100, 640);
            this.panel8.ResumeLayout(false);
            this.pntl.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panel10.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel12.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.pnlReservePackages.ResumeLayout(false);
            this.pnlReservePackages.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.ProgressBar fullBar;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label totalStatus;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.TextBox tb_EvvetiaOnDisk;
        private System.Windows.Forms.TextBox tb_PrintedEvvetiaFromDisk;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tb_AvailableEvvetia;
        private System.Windows.Forms.Label lbl_AvailableEvvetia;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lbl_NeedToPrintEvvetia;
        private System.Windows.Forms.Label lbl_EvvetiaCount;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbl_Printed;
        private System.Windows.Forms.Label label1;
        private Controls.PrintEvvetiaButtons printEvvetiaButtons1;
        private System.Windows.Forms.Panel pntl;
        private Controls.PrintEvvetiaQueue printEvvetiaQueue;
        private System.Windows.Forms.Panel pnlReservePackages;
        private System.Windows.Forms.Panel pnlReservedPackage;
        private System.Windows.Forms.Label label3;
    }
}
