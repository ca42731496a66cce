/*
 * Shows one stored exam as a row: the date and subject in a fixed-width column, then the station
 * and room codes. It has two buttons: one raises SelectExam to resume the exam; the other raises
 * OnAction to delete it, after a Yes/No confirmation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Evvetia.Print.Client.Core.Wizard.Dialogs.MVP;
using Evvetia.Print.Datasource.Data;

namespace Evvetia.Print.Client.Core.Wizard.Dialogs
{
	/// <summary>
	/// A stored exam on the start screen: its date, subject and room, with the commands to
	/// resume it and to delete it.
	/// </summary>
	public class ExamItem : UserControl, IExamItem
	{
		/// <summary>
		/// WidthExam returns the same value, so the first column's fixed width can be read from
		/// outside.
		/// </summary>
		private const int ExamColumnWidth = 400;

		public event Action<ExamInfo> OnAction;
		public event Action<ExamInfo> SelectExam;

		public ExamItem(ExamInfo exam)
		{
			Exam = exam;
			Height = 34;
			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 1 };
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, ExamColumnWidth));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			var ai = exam.AuditoriumInfo;
			layout.Controls.Add(new Label
			{
				Text = $"{exam.ExamDateDate:dd.MM.yyyy} {exam.SubjectCodeName}",
				AutoSize = false, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft
			}, 0, 0);
			// Codes are zero-padded to four digits, so station 12 and room 5 show as ППЭ 0012,
			// аудитория 0005. Without AuditoriumInfo the cell is empty.
			layout.Controls.Add(new Label
			{
				Text = ai == null ? string.Empty : $"ППЭ {ai.StationCode:0000}, аудитория {ai.AuditoriumCode:0000}",
				AutoSize = false, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft
			}, 1, 0);
			var buttons = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
			var btnResume = new Button { Text = "Продолжить", AutoSize = true };
			var btnDelete = new Button { Text = "Удалить", AutoSize = true };
			// Resuming asks for no confirmation.
			btnResume.Click += (s, e) => SelectExam?.Invoke(Exam);
			btnDelete.Click += (s, e) =>
			{
				// Answering No raises nothing; only Yes passes the exam to OnAction.
				if (MessageBox.Show(this, "Удалить сведения об экзамене?", "Удаление", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					OnAction?.Invoke(Exam);
			};
			buttons.Controls.AddRange(new Control[] { btnResume, btnDelete });
			layout.Controls.Add(buttons, 2, 0);
			Controls.Add(layout);
		}

		public ExamInfo Exam { get; }

		public ExamInfo Info => Exam;

		public int WidthExam()
		{
			return ExamColumnWidth;
		}
	}
}
