/*
 * Displays printing statistics and, optionally, scanning statistics in three side-by-side panels.
 * Refresh rebuilds every value from a new CdRomUtils counter and the configured participant count.
 * When scanning is allowed, it also fills the scan figures from the exam service's auditorium
 * statistics. ShowScanStatistics only takes effect on the next Refresh, which shows or hides the
 * scan panel.
 */
using System.Windows.Forms;
using CommonServiceLocator;
using Evvetia.Common.Extensions;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Client.Core.Services;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;

namespace Evvetia.Print.Client.Core.Wizard.Controls
{
	public class StatisticControl : UserControl
	{
		private System.ComponentModel.IContainer components;
		private TextBox tbSuccessPrinted;
		private Label label3;
		private TextBox tbEvvetiaOnDisk1;
		private Label label6;
		private TextBox tbAvalibleToPrintOnDisk2;
		private Label label7;
		private TextBox tbAdditionalKims;
		private Label label8;
		private TextBox tbMainKims;
		private Label label9;
		private TextBox tbKeyParticipantCount;
		private Label label10;
		private TextBox tbScannedForms;
		private Label lblScannedForms;
		private TextBox tbScannedDops;
		private Label lblScannedDops;
		private TextBox tbScannedSets;
		private Label lblScannedSets;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel pnlScan;
        private Panel pnlPrinted;
        private Panel pnlExpected;

        public StatisticControl()
		{
			InitializeComponent();
			// The property is still false here, so the scan panel starts hidden until Refresh
			// runs.
			SetScanBlockVisible(ShowScanStatistics);
		}

        public bool ShowScanStatistics { get; set; }

        /// <summary>
        /// Declared with new, so a call through a Control-typed reference runs the base Refresh
        /// instead of this one.
        /// </summary>
        public new void Refresh()
		{
            this.DoInvoke(() =>
            {
                SetScanBlockVisible(ShowScanStatistics);

                var counter = new CdRomUtils(false);

                tbSuccessPrinted.Text = (counter.PrintedMainEvvetiaCount + counter.PrintedAdditionalEvvetiaCount).ToString("0");
                tbEvvetiaOnDisk1.Text = counter.EvvetiaOnDiskCount.ToString("0");
                tbKeyParticipantCount.Text = AppConfigContainer.GetMaxParticipantCount().ToString();
                // Shows success and defect counts as a pair, e.g. 5 printed and 1 defective gives
                // "5/1".
                tbMainKims.Text = $@"{counter.PrintedMainEvvetiaCount:0}/{counter.PrintedFailMainEvvetiaCount:0}";
                tbAdditionalKims.Text = $@"{counter.PrintedAdditionalEvvetiaCount:0}/{counter.PrintedFailAdditionalEvvetiaCount:0}";
                // Remaining stock is materials found minus those already processed, e.g. 30 - 12 =
                // 18.
                tbAvalibleToPrintOnDisk2.Text = (counter.EvvetiaOnDiskCount - counter.ProcessedCountDisc).ToString("0");


                // If scanning is not allowed, the scan boxes keep whatever text they had before.
                if (Core.Loggers.Events.IsScanAllowed())
                {
                    ExamInfo exam = Core.Loggers.Events.GetExamInfo();

                    IExamService examService = ServiceLocator.Current.GetInstance<IExamService>();
                    var scanExam = AsyncHelper.RunSync(() => examService.GetExamAsync(exam.WaveCode, exam.SubjectCode, exam.ExamDateDate));
                    // With no matching exam, the auditorium stays null and all three scan boxes
                    // become empty.
                    var audotory = scanExam != null
                        ? AsyncHelper.RunSync(() => examService.GetAuditoryAsync(scanExam.Id, exam.AuditoriumInfo.AuditoriumCode))
                        : null;
                    tbScannedSets.Text = audotory?.Statistic?.FullWorks.ToString() ?? string.Empty;
                    tbScannedDops.Text = audotory?.Statistic?.Dop.ToString() ?? string.Empty;
                    tbScannedForms.Text = audotory?.Statistic?.AllForms.ToString() ?? string.Empty;
                }
            });
		}

		private void SetScanBlockVisible(bool isVisible)
		{
			pnlScan.Visible = isVisible;
		}

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so only the base disposal runs.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the expected, printed and scan panels in columns 0, 1 and 2 of a single-row
        /// table.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbSuccessPrinted = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbEvvetiaOnDisk1 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbAvalibleToPrintOnDisk2 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbAdditionalKims = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbMainKims = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbKeyParticipantCount = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbScannedForms = new System.Windows.Forms.TextBox();
            this.lblScannedForms = new System.Windows.Forms.Label();
            this.tbScannedDops = new System.Windows.Forms.TextBox();
            this.lblScannedDops = new System.Windows.Forms.Label();
            this.tbScannedSets = new System.Windows.Forms.TextBox();
            this.lblScannedSets = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.pnlExpected = new System.Windows.Forms.Panel();
            this.pnlPrinted = new System.Windows.Forms.Panel();
            this.pnlScan = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.pnlExpected.SuspendLayout();
            this.pnlPrinted.SuspendLayout();
            this.pnlScan.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbSuccessPrinted
            // 
            this.tbSuccessPrinted.Enabled = false;
            this.tbSuccessPrinted.Location = new System.Drawing.Point(214, 6);
            this.tbSuccessPrinted.Name = "tbSuccessPrinted";
            this.tbSuccessPrinted.Size = new System.Drawing.Size(40, 22);
            this.tbSuccessPrinted.TabIndex = 45;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label3.Location = new System.Drawing.Point(78, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(130, 14);
            this.label3.TabIndex = 44;
            this.label3.Text = "Успешно напечатано:";
            // 
            // tbEvvetiaOnDisk1
            // 
            this.tbEvvetiaOnDisk1.Enabled = false;
            this.tbEvvetiaOnDisk1.Location = new System.Drawing.Point(153, 34);
            this.tbEvvetiaOnDisk1.Name = "tbEvvetiaOnDisk1";
            this.tbEvvetiaOnDisk1.Size = new System.Drawing.Size(40, 22);
            this.tbEvvetiaOnDisk1.TabIndex = 51;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label6.Location = new System.Drawing.Point(32, 37);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(115, 14);
            this.label6.TabIndex = 50;
            this.label6.Text = "Всего найдено ЭМ:";
            // 
            // tbAvalibleToPrintOnDisk2
            // 
            this.tbAvalibleToPrintOnDisk2.Enabled = false;
            this.tbAvalibleToPrintOnDisk2.Location = new System.Drawing.Point(153, 62);
            this.tbAvalibleToPrintOnDisk2.Name = "tbAvalibleToPrintOnDisk2";
            this.tbAvalibleToPrintOnDisk2.Size = new System.Drawing.Size(40, 22);
            this.tbAvalibleToPrintOnDisk2.TabIndex = 59;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label7.Location = new System.Drawing.Point(13, 65);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(134, 14);
            this.label7.TabIndex = 58;
            this.label7.Text = "Доступно для печати:";
            // 
            // tbAdditionalKims
            // 
            this.tbAdditionalKims.Enabled = false;
            this.tbAdditionalKims.Location = new System.Drawing.Point(214, 62);
            this.tbAdditionalKims.Name = "tbAdditionalKims";
            this.tbAdditionalKims.Size = new System.Drawing.Size(40, 22);
            this.tbAdditionalKims.TabIndex = 57;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label8.Location = new System.Drawing.Point(35, 65);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(173, 14);
            this.label8.TabIndex = 56;
            this.label8.Text = "Доп. печать (успешно/брак):";
            // 
            // tbMainKims
            // 
            this.tbMainKims.Enabled = false;
            this.tbMainKims.Location = new System.Drawing.Point(214, 34);
            this.tbMainKims.Name = "tbMainKims";
            this.tbMainKims.Size = new System.Drawing.Size(40, 22);
            this.tbMainKims.TabIndex = 55;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label9.Location = new System.Drawing.Point(6, 37);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(202, 14);
            this.label9.TabIndex = 54;
            this.label9.Text = "Основная печать (успешно/брак):";
            // 
            // tbKeyParticipantCount
            // 
            this.tbKeyParticipantCount.Enabled = false;
            this.tbKeyParticipantCount.Location = new System.Drawing.Point(153, 6);
            this.tbKeyParticipantCount.Name = "tbKeyParticipantCount";
            this.tbKeyParticipantCount.Size = new System.Drawing.Size(40, 22);
            this.tbKeyParticipantCount.TabIndex = 53;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.label10.Location = new System.Drawing.Point(8, 9);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(139, 14);
            this.label10.TabIndex = 52;
            this.label10.Text = "Назначено участников:";
            // 
            // tbScannedForms
            // 
            this.tbScannedForms.Enabled = false;
            this.tbScannedForms.Location = new System.Drawing.Point(187, 62);
            this.tbScannedForms.Name = "tbScannedForms";
            this.tbScannedForms.Size = new System.Drawing.Size(40, 22);
            this.tbScannedForms.TabIndex = 65;
            // 
            // lblScannedForms
            // 
            this.lblScannedForms.AutoSize = true;
            this.lblScannedForms.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblScannedForms.Location = new System.Drawing.Point(111, 65);
            this.lblScannedForms.Name = "lblScannedForms";
            this.lblScannedForms.Size = new System.Drawing.Size(70, 14);
            this.lblScannedForms.TabIndex = 64;
            this.lblScannedForms.Text = "Форм ППЭ:";
            // 
            // tbScannedDops
            // 
            this.tbScannedDops.Enabled = false;
            this.tbScannedDops.Location = new System.Drawing.Point(187, 34);
            this.tbScannedDops.Name = "tbScannedDops";
            this.tbScannedDops.Size = new System.Drawing.Size(40, 22);
            this.tbScannedDops.TabIndex = 63;
            // 
            // lblScannedDops
            // 
            this.lblScannedDops.AutoSize = true;
            this.lblScannedDops.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblScannedDops.Location = new System.Drawing.Point(48, 37);
            this.lblScannedDops.Name = "lblScannedDops";
            this.lblScannedDops.Size = new System.Drawing.Size(133, 14);
            this.lblScannedDops.TabIndex = 62;
            this.lblScannedDops.Text = "Отсканировано ДБО2:";
            // 
            // tbScannedSets
            // 
            this.tbScannedSets.Enabled = false;
            this.tbScannedSets.Location = new System.Drawing.Point(187, 6);
            this.tbScannedSets.Name = "tbScannedSets";
            this.tbScannedSets.Size = new System.Drawing.Size(40, 22);
            this.tbScannedSets.TabIndex = 61;
            // 
            // lblScannedSets
            // 
            this.lblScannedSets.AutoSize = true;
            this.lblScannedSets.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblScannedSets.Location = new System.Drawing.Point(12, 9);
            this.lblScannedSets.Name = "lblScannedSets";
            this.lblScannedSets.Size = new System.Drawing.Size(169, 14);
            this.lblScannedSets.TabIndex = 60;
            this.lblScannedSets.Text = "Отсканировано комплектов:";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.pnlScan, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlPrinted, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.pnlExpected, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(704, 109);
            this.tableLayoutPanel1.TabIndex = 66;
            // 
            // pnlExpected
            // 
            this.pnlExpected.AutoSize = true;
            this.pnlExpected.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlExpected.Controls.Add(this.tbEvvetiaOnDisk1);
            this.pnlExpected.Controls.Add(this.label6);
            this.pnlExpected.Controls.Add(this.label10);
            this.pnlExpected.Controls.Add(this.tbKeyParticipantCount);
            this.pnlExpected.Controls.Add(this.tbAvalibleToPrintOnDisk2);
            this.pnlExpected.Controls.Add(this.label7);
            this.pnlExpected.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlExpected.Location = new System.Drawing.Point(3, 3);
            this.pnlExpected.Name = "pnlExpected";
            this.pnlExpected.Size = new System.Drawing.Size(196, 103);
            this.pnlExpected.TabIndex = 67;
            // 
            // pnlPrinted
            // 
            this.pnlPrinted.AutoSize = true;
            this.pnlPrinted.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlPrinted.Controls.Add(this.label3);
            this.pnlPrinted.Controls.Add(this.tbSuccessPrinted);
            this.pnlPrinted.Controls.Add(this.label9);
            this.pnlPrinted.Controls.Add(this.tbMainKims);
            this.pnlPrinted.Controls.Add(this.label8);
            this.pnlPrinted.Controls.Add(this.tbAdditionalKims);
            this.pnlPrinted.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPrinted.Location = new System.Drawing.Point(205, 3);
            this.pnlPrinted.Name = "pnlPrinted";
            this.pnlPrinted.Size = new System.Drawing.Size(257, 103);
            this.pnlPrinted.TabIndex = 68;
            // 
            // pnlScan
            // 
            this.pnlScan.AutoSize = true;
            this.pnlScan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlScan.Controls.Add(this.lblScannedSets);
            this.pnlScan.Controls.Add(this.tbScannedSets);
            this.pnlScan.Controls.Add(this.lblScannedDops);
            this.pnlScan.Controls.Add(this.tbScannedForms);
            this.pnlScan.Controls.Add(this.tbScannedDops);
            this.pnlScan.Controls.Add(this.lblScannedForms);
            this.pnlScan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlScan.Location = new System.Drawing.Point(468, 3);
            this.pnlScan.Name = "pnlScan";
            this.pnlScan.Size = new System.Drawing.Size(233, 103);
            this.pnlScan.TabIndex = 68;
            // 
            // StatisticControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Name = "StatisticControl";
            this.Size = new System.Drawing.Size(704, 109);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.pnlExpected.ResumeLayout(false);
            this.pnlExpected.PerformLayout();
            this.pnlPrinted.ResumeLayout(false);
            this.pnlPrinted.PerformLayout();
            this.pnlScan.ResumeLayout(false);
            this.pnlScan.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
	}
}
