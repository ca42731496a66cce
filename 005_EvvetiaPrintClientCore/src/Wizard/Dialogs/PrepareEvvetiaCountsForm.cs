/*
 * Dialog where the user splits the count of printed items into those used and the rejected
 * categories before a protocol is printed. On load it takes the printed total from CdRomUtils,
 * caps every input at that total, and fills the inputs from saved protocol data if any exists.
 * Each value change or key release reruns ValidateCalculation, which derives the reject total and
 * checks the four reject categories against it. Saving writes the counts back as strings only when
 * that check passes, then closes with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Evvetia.Common.AutofacImpl;
using Evvetia.Common.Controls;
using Evvetia.Common.Infrastructure.Enums;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Services;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Repository;

namespace Evvetia.Print.Client.Core.Wizard.Dialogs
{
  public partial class PrepareEvvetiaCountsForm : Form
  {
    private IContainer components;
    private Label label1;
    private Label label2;
    private Label label3;
    private Label label4;
    private Label label5;
    private Label label6;
    private Label label7;
    private Button button1;
    private Button btn_Save;
    private NumericUpDown tb_UsedCount;
    private NumericUpDown tb_Defected;
    private NumericUpDown tb_Damaged;
    private NumericUpDown tb_Other;
    private DisabledNumericUpDown tb_NotPrinted;
    private NumericTextBox tb_PrintedCount;
    private NumericTextBox tb_BrakCount;
    private Label label8;
    private Panel pnl_CountErr;
    private Label label10;
    private Label lbl_EvvetiaErrCount;
    private Label lbl_ErrMessage;

  public PrepareEvvetiaCountsForm()
    {
      this.InitializeComponent();
      // GetEntryAssembly returns null when no managed entry assembly exists, so the icon is left
      // at its default then.
      System.Reflection.Assembly entryAssembly = System.Reflection.Assembly.GetEntryAssembly();
      if (entryAssembly is null)
        return;
            Icon = Icon.ExtractAssociatedIcon(entryAssembly.Location);
    }

    protected override void OnLoad(EventArgs e)
    {
      CdRomUtils cdRomUtils = new CdRomUtils(false);
            tb_PrintedCount.Value = cdRomUtils.ProcessedEvvetiaWithoutWarningCount;
      // The caps must be set before any Value below, because NumericUpDown.Value throws when given
      // a number outside Minimum..Maximum; a stored count above the printed total fails at that
      // assignment.
      this.tb_Defected.Maximum = this.tb_Other.Maximum = this.tb_PrintedCount.Value;
      this.tb_Damaged.Maximum = this.tb_Defected.Maximum;
      this.tb_UsedCount.Maximum = this.tb_NotPrinted.Maximum = this.tb_Damaged.Maximum;
      EvvetiaProtokolData evvetiaProtokolData = Core.Loggers.Events.GetEvvetiaProtokolData();
      // With no saved data, used defaults to main plus additional printed counts and the reject
      // fields keep their designer values.
      if (evvetiaProtokolData is null)
      {
                tb_UsedCount.Value = cdRomUtils.PrintedMainEvvetiaCount + cdRomUtils.PrintedAdditionalEvvetiaCount;
      }
      else
      {
                // Empty strings load as 0; a non-numeric string makes Convert.ToInt32 throw.
                tb_UsedCount.Value = string.IsNullOrEmpty(evvetiaProtokolData.UsedCount) ? 0 : Convert.ToInt32(evvetiaProtokolData.UsedCount);
                tb_Damaged.Value = string.IsNullOrEmpty(evvetiaProtokolData.KimsDamagedCount) ? 0 : Convert.ToInt32(evvetiaProtokolData.KimsDamagedCount);
                tb_Defected.Value = string.IsNullOrEmpty(evvetiaProtokolData.KimsDefectedCount) ? 0 : Convert.ToInt32(evvetiaProtokolData.KimsDefectedCount);
                tb_Other.Value = string.IsNullOrEmpty(evvetiaProtokolData.KimsOtherCount) ? 0 : Convert.ToInt32(evvetiaProtokolData.KimsOtherCount);
                tb_NotPrinted.Value = string.IsNullOrEmpty(evvetiaProtokolData.NotPrintedKimsCount) ? 0 : Convert.ToInt32(evvetiaProtokolData.NotPrintedKimsCount);
      }
      // Runs once so the error panel and Save colour match the loaded values before the user edits
      // anything.
      this.ValidateCalculation();
    }

    public int PrintedCount => this.tb_PrintedCount.Value;

    public int UsedCount => (int) this.tb_UsedCount.Value;

    public int DamagedCount => (int) this.tb_Damaged.Value;

    public int DefectedCount => (int) this.tb_Defected.Value;

    public int OtherCount => (int) this.tb_Other.Value;

    public int NotPrinted => (int) this.tb_NotPrinted.Value;

    /// <summary>
    /// The reject total is printed minus used, and the four categories must add up to it. Example:
    /// printed 10, used 7 gives 3; categories 1+1+0+0=2 gives difference -1, so the panel shows 1
    /// with the still-to-distribute message; categories totalling 4 show 1 with the excess message.
    /// Returns true only when the totals match.
    /// </summary>
    private bool ValidateCalculation()
    {
      this.pnl_CountErr.Visible = false;
            this.tb_BrakCount.Value = Convert.ToInt32(this.tb_PrintedCount.Value - this.tb_UsedCount.Value);
      decimal rejectedSum = this.tb_Damaged.Value + this.tb_Defected.Value + this.tb_Other.Value + this.tb_NotPrinted.Value;
      bool countsMismatch = rejectedSum < 0M || this.tb_BrakCount.Value != rejectedSum || rejectedSum > this.tb_PrintedCount.Value;
            // Colour is the only visible cue; the button stays enabled, which is why the click
            // handler validates again.
            this.btn_Save.BackColor = countsMismatch ? SystemColors.Control : Color.FromArgb(192, byte.MaxValue, 192);
            this.tb_BrakCount.BackColor = countsMismatch ? Color.Salmon : Color.WhiteSmoke;
      if (countsMismatch)
      {
        decimal difference = rejectedSum - this.tb_BrakCount.Value;
        if (difference > 0M)
        {
          this.lbl_EvvetiaErrCount.Text = difference.ToString();
          this.lbl_ErrMessage.Text = "* распределены лишние";
        }
        else if (difference < 0M)
        {
          this.lbl_EvvetiaErrCount.Text = (-difference).ToString();
          this.lbl_ErrMessage.Text = "* необходимо распределить";
        }
        this.pnl_CountErr.Visible = true;
      }
      return !countsMismatch;
    }

    /// <summary>
    /// Only counts that add up are stored in the exam's protocol data; the form then closes with OK.
    /// </summary>
    private void btn_Save_Click(object sender, EventArgs e)
    {
      if (!this.ValidateCalculation())
        return;
      // Reuses the stored record so its other fields survive; a new record is made only when none
      // exists.
      EvvetiaProtokolData data = Core.Loggers.Events.GetEvvetiaProtokolData() ?? new EvvetiaProtokolData();
      data.ProcessedKimsCount = this.PrintedCount.ToString();
      data.UsedCount = this.UsedCount.ToString();
      data.KimsDamagedCount = this.DamagedCount.ToString();
      data.KimsDefectedCount = this.DefectedCount.ToString();
      data.KimsOtherCount = this.OtherCount.ToString();
      data.NotPrintedKimsCount = this.NotPrinted.ToString();
      Core.Loggers.Events.SaveEvvetiaProtokolData(data);
      this.DialogResult = DialogResult.OK;
    }

    private void ValueChanged(object sender, EventArgs e) => this.ValidateCalculation();

    /// <summary>
    /// Reruns the check as keys are released while typing, not only when ValueChanged fires.
    /// </summary>
    private void KeyUp(object sender, KeyEventArgs e) => this.ValidateCalculation();

    /// <summary>
    /// Wired to all five editable up-downs, not just the not-printed one: a field left empty is
    /// reset to 0 so later sums see a number.
    /// </summary>
    private void tb_NotPrinted_Validating(object sender, CancelEventArgs e)
    {
      if (!(sender is NumericUpDown numericUpDown) || !(numericUpDown.Text == ""))
        return;
      numericUpDown.Text = "0";
      numericUpDown.Value = 0M;
    }

    /// <summary>
    /// Gives the exam date as dd.MM.yyyy only when the repository finds the exam by its global id,
    /// otherwise an empty string.
    /// </summary>
    public static string GetExamReportDate(ExamInfo examInfo)
    {
      return AutofacBuilder.Get<ExamRepository>().GetExam(examInfo.ExamGlobalId) is null ? string.Empty : examInfo.ExamDateDate.ToString("dd.MM.yyyy");
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout; it also wires the change, key and validating handlers, and makes the
    /// printed and reject totals read-only so they change only in code.
    /// </summary>
    private void InitializeComponent()
    {
      this.label1 = new Label();
      this.label2 = new Label();
      this.label3 = new Label();
      this.label4 = new Label();
      this.label5 = new Label();
      this.label6 = new Label();
      this.label7 = new Label();
      this.button1 = new Button();
      this.btn_Save = new Button();
      this.tb_UsedCount = new NumericUpDown();
      this.tb_Defected = new NumericUpDown();
      this.tb_Damaged = new NumericUpDown();
      this.tb_Other = new NumericUpDown();
      this.label8 = new Label();
      this.pnl_CountErr = new Panel();
      this.label10 = new Label();
      this.lbl_EvvetiaErrCount = new Label();
      this.lbl_ErrMessage = new Label();
      this.tb_BrakCount = new NumericTextBox();
      this.tb_PrintedCount = new NumericTextBox();
      this.tb_NotPrinted = new DisabledNumericUpDown();
      this.tb_UsedCount.BeginInit();
      this.tb_Defected.BeginInit();
      this.tb_Damaged.BeginInit();
      this.tb_Other.BeginInit();
      this.pnl_CountErr.SuspendLayout();
      this.tb_NotPrinted.BeginInit();
      this.SuspendLayout();
      this.label1.AutoSize = true;
      this.label1.Font = new Font("Tahoma", 11f, FontStyle.Bold, GraphicsUnit.Point, (byte) 204);
      this.label1.Location = new Point(22, 87);
      this.label1.Name = "label1";
      this.label1.Size = new Size(470, 23);
      this.label1.TabIndex = 37;
      this.label1.Text = "Всего напечатано ЭМ (отправлено на печать):";
      this.label2.AutoSize = true;
      this.label2.Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204);
      this.label2.Location = new Point(47, 117);
      this.label2.Name = "label2";
      this.label2.Size = new Size(424, 23);
      this.label2.TabIndex = 39;
      this.label2.Text = "Количество ЭМ, использованных участниками:";
      this.label3.AutoSize = true;
      this.label3.Font = new Font("Tahoma", 11f, FontStyle.Bold, GraphicsUnit.Point, (byte) 204);
      this.label3.Location = new Point(24, 166);
      this.label3.Name = "label3";
      this.label3.Size = new Size(394, 23);
      this.label3.TabIndex = 41;
      this.label3.Text = "Количество бракованных ЭМ*, из них:";
      this.label4.AutoSize = true;
      this.label4.Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204);
      this.label4.Location = new Point(47, 193);
      this.label4.Name = "label4";
      this.label4.Size = new Size(343, 23);
      this.label4.TabIndex = 42;
      this.label4.Text = "1. Напечатано с техническим браком:";
      this.label5.AutoSize = true;
      this.label5.Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204);
      this.label5.Location = new Point(47, 221);
      this.label5.Name = "label5";
      this.label5.Size = new Size(251, 23);
      this.label5.TabIndex = 44;
      this.label5.Text = "2. Испорчено участниками:";
      this.label6.AutoSize = true;
      this.label6.Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204);
      this.label6.Location = new Point(47, 249);
      this.label6.Name = "label6";
      this.label6.Size = new Size(241, 23);
      this.label6.TabIndex = 46;
      this.label6.Text = "3. Другие причины брака:";
      this.label7.AutoSize = true;
      this.label7.Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204);
      this.label7.Location = new Point(47, 277);
      this.label7.Name = "label7";
      this.label7.Size = new Size(451, 23);
      this.label7.TabIndex = 48;
      this.label7.Text = "4. Не напечатано (неисправность оборудования):";
      this.button1.Anchor = AnchorStyles.None;
      this.button1.BackColor = SystemColors.Control;
      this.button1.DialogResult = DialogResult.Cancel;
      this.button1.Font = new Font("Tahoma", 10f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204);
      this.button1.Location = new Point(110, 348);
      this.button1.Margin = new Padding(3, 3, 3, 5);
      this.button1.Name = "button1";
      this.button1.Size = new Size(149, 38);
      this.button1.TabIndex = 52;
      this.button1.Text = "Отмена";
      this.button1.UseVisualStyleBackColor = false;
      this.btn_Save.Anchor = AnchorStyles.None;
      this.btn_Save.BackColor = Color.FromArgb(192, byte.MaxValue, 192);
      this.btn_Save.Font = new Font("Tahoma", 10f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204);
      this.btn_Save.Location = new Point(265, 348);
      this.btn_Save.Margin = new Padding(3, 3, 3, 5);
      this.btn_Save.Name = "btn_Save";
      this.btn_Save.Size = new Size(149, 38);
      this.btn_Save.TabIndex = 51;
      this.btn_Save.Text = "Продолжить";
      this.btn_Save.UseVisualStyleBackColor = false;
      this.btn_Save.Click += new EventHandler(this.btn_Save_Click);
      this.tb_UsedCount.Location = new Point(406, 118);
      this.tb_UsedCount.Name = "tb_UsedCount";
      this.tb_UsedCount.Size = new Size(81, 26);
      this.tb_UsedCount.TabIndex = 54;
      this.tb_UsedCount.ValueChanged += new EventHandler(this.ValueChanged);
      this.tb_UsedCount.KeyUp += new KeyEventHandler(this.KeyUp);
      this.tb_UsedCount.Validating += new CancelEventHandler(this.tb_NotPrinted_Validating);
      this.tb_Defected.Location = new Point(407, 194);
      this.tb_Defected.Name = "tb_Defected";
      this.tb_Defected.Size = new Size(81, 26);
      this.tb_Defected.TabIndex = 55;
      this.tb_Defected.ValueChanged += new EventHandler(this.ValueChanged);
      this.tb_Defected.KeyUp += new KeyEventHandler(this.KeyUp);
      this.tb_Defected.Validating += new CancelEventHandler(this.tb_NotPrinted_Validating);
      this.tb_Damaged.Location = new Point(406, 222);
      this.tb_Damaged.Name = "tb_Damaged";
      this.tb_Damaged.Size = new Size(81, 26);
      this.tb_Damaged.TabIndex = 56;
      this.tb_Damaged.ValueChanged += new EventHandler(this.ValueChanged);
      this.tb_Damaged.KeyUp += new KeyEventHandler(this.KeyUp);
      this.tb_Damaged.Validating += new CancelEventHandler(this.tb_NotPrinted_Validating);
      this.tb_Other.Location = new Point(406, 250);
      this.tb_Other.Name = "tb_Other";
      this.tb_Other.Size = new Size(81, 26);
      this.tb_Other.TabIndex = 57;
      this.tb_Other.ValueChanged += new EventHandler(this.ValueChanged);
      this.tb_Other.KeyUp += new KeyEventHandler(this.KeyUp);
      this.tb_Other.Validating += new CancelEventHandler(this.tb_NotPrinted_Validating);
      this.label8.Font = new Font("Tahoma", 11f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204);
      this.label8.ForeColor = Color.Black;
      this.label8.Location = new Point(24, 16);
      this.label8.Name = "label8";
      this.label8.Size = new Size(464, 41);
      this.label8.TabIndex = 61;
      this.label8.Text = "Перед печатью протокола необходимо указать результат печати и использования ЭМ:";
      this.pnl_CountErr.Controls.Add(this.label10);
      this.pnl_CountErr.Controls.Add(this.lbl_EvvetiaErrCount);
      this.pnl_CountErr.Controls.Add(this.lbl_ErrMessage);
      this.pnl_CountErr.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204);
      this.pnl_CountErr.Location = new Point(64, 305);
      this.pnl_CountErr.Name = "pnl_CountErr";
      this.pnl_CountErr.Padding = new Padding(0, 5, 0, 0);
      this.pnl_CountErr.Size = new Size(423, 30);
      this.pnl_CountErr.TabIndex = 62;
      this.label10.AutoSize = true;
      this.label10.Dock = DockStyle.Left;
      this.label10.Font = new Font("Tahoma", 10f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204);
      this.label10.ForeColor = Color.Red;
      this.label10.Location = new Point(242, 5);
      this.label10.Name = "label10";
      this.label10.Size = new Size(33, 21);
      this.label10.TabIndex = 66;
      this.label10.Text = "ЭМ";
      this.lbl_EvvetiaErrCount.AutoSize = true;
      this.lbl_EvvetiaErrCount.Dock = DockStyle.Left;
      this.lbl_EvvetiaErrCount.Font = new Font("Tahoma", 10f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204);
      this.lbl_EvvetiaErrCount.ForeColor = Color.Red;
      this.lbl_EvvetiaErrCount.Location = new Point(223, 5);
      this.lbl_EvvetiaErrCount.Name = "lbl_EvvetiaErrCount";
      this.lbl_EvvetiaErrCount.Size = new Size(19, 21);
      this.lbl_EvvetiaErrCount.TabIndex = 65;
      this.lbl_EvvetiaErrCount.Text = "0";
      this.lbl_ErrMessage.AutoSize = true;
      this.lbl_ErrMessage.Dock = DockStyle.Left;
      this.lbl_ErrMessage.Font = new Font("Tahoma", 10f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204);
      this.lbl_ErrMessage.ForeColor = Color.Red;
      this.lbl_ErrMessage.Location = new Point(0, 5);
      this.lbl_ErrMessage.Name = "lbl_ErrMessage";
      this.lbl_ErrMessage.Size = new Size(223, 21);
      this.lbl_ErrMessage.TabIndex = 64;
      this.lbl_ErrMessage.Text = "Необходимо распределить:";
      this.tb_BrakCount.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, (byte) 204);
      this.tb_BrakCount.Location = new Point(407, 166);
      this.tb_BrakCount.MaxLength = 4;
      this.tb_BrakCount.MaxValue = 0;
      this.tb_BrakCount.Name = "tb_BrakCount";
      this.tb_BrakCount.NullValue = "0";
      this.tb_BrakCount.Pattern = null;
      this.tb_BrakCount.ReadOnly = true;
      this.tb_BrakCount.Size = new Size(81, 26);
      this.tb_BrakCount.TabIndex = 60;
      this.tb_BrakCount.Text = "0";
      this.tb_BrakCount.Value = 0;
      this.tb_PrintedCount.Font = new Font("Tahoma", 9f, FontStyle.Bold, GraphicsUnit.Point, (byte) 204);
      this.tb_PrintedCount.Location = new Point(407, 87);
      this.tb_PrintedCount.MaxLength = 4;
      this.tb_PrintedCount.MaxValue = 0;
      this.tb_PrintedCount.Name = "tb_PrintedCount";
      this.tb_PrintedCount.NullValue = "0";
      this.tb_PrintedCount.Pattern = null;
      this.tb_PrintedCount.ReadOnly = true;
      this.tb_PrintedCount.Size = new Size(81, 26);
      this.tb_PrintedCount.TabIndex = 59;
      this.tb_PrintedCount.Text = "0";
      this.tb_PrintedCount.Value = 0;
      this.tb_NotPrinted.BackColor = SystemColors.Window;
      this.tb_NotPrinted.ForeColor = Color.Black;
      this.tb_NotPrinted.Location = new Point(406, 278);
      this.tb_NotPrinted.Name = "tb_NotPrinted";
      this.tb_NotPrinted.Size = new Size(81, 26);
      this.tb_NotPrinted.TabIndex = 58;
      this.tb_NotPrinted.ValueChanged += new EventHandler(this.ValueChanged);
      this.tb_NotPrinted.KeyUp += new KeyEventHandler(this.KeyUp);
      this.tb_NotPrinted.Validating += new CancelEventHandler(this.tb_NotPrinted_Validating);
      this.AutoScaleDimensions = new SizeF(8f, 18f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = Color.WhiteSmoke;
      this.ClientSize = new Size(522, 400);
      this.Controls.Add(this.pnl_CountErr);
      this.Controls.Add(this.label8);
      this.Controls.Add(this.tb_BrakCount);
      this.Controls.Add(this.tb_PrintedCount);
      this.Controls.Add(this.tb_NotPrinted);
      this.Controls.Add(this.tb_Other);
      this.Controls.Add(this.tb_Damaged);
      this.Controls.Add(this.tb_Defected);
      this.Controls.Add(this.tb_UsedCount);
      this.Controls.Add(this.button1);
      this.Controls.Add(this.btn_Save);
      this.Controls.Add(this.label7);
      this.Controls.Add(this.label6);
      this.Controls.Add(this.label5);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.label1);
      this.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 204);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = nameof (PrepareEvvetiaCountsForm);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "Результат печати и использования ЭМ";
      this.tb_UsedCount.EndInit();
      this.tb_Defected.EndInit();
      this.tb_Damaged.EndInit();
      this.tb_Other.EndInit();
      this.pnl_CountErr.ResumeLayout(false);
      this.pnl_CountErr.PerformLayout();
      this.tb_NotPrinted.EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }

  /// <summary>
  /// Adds nothing to NumericUpDown; its only use here is as the type of the not-printed field.
  /// </summary>
  public class DisabledNumericUpDown : NumericUpDown
  {
  }
}
