/*
 * Shows the room codes in an AuditoriumControl and the exam choice in wave, subject and exam combo
 * boxes, with labels for the source and a warning. The room control's events are passed on under
 * the view's own names, and each combo raises its event with the selected code. The combos hold
 * the bound Wave, Subject and Exam objects, so the setters select by matching a code in the lists
 * bound last and the getters return 0 or null when nothing is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Extension;
using Evvetia.Print.Client.Core.Wizard.Controls;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Enum;
using Region = Evvetia.Print.Datasource.Data.Region;

namespace Evvetia.Print.Client.Core.Wizard.View
{
	/// <summary>
	/// Station and room codes (the room control) and the exam: wave, subject and date.
	/// </summary>
	public class AuditoriumInfoView : WizardViewBase, IAuditoriumInfoView
	{
		private readonly AuditoriumControl _auditorium = new AuditoriumControl { Dock = DockStyle.Top };
		private readonly ComboBox _cbWave = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
		private readonly ComboBox _cbSubject = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
		private readonly ComboBox _cbExam = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
		private readonly Label _lblSource = new Label { AutoSize = true };
		private readonly Label _lblWarning = new Label { AutoSize = true, ForeColor = Color.DarkRed };
		/// <summary>
		/// The last source set; the label only shows its description, and a null source passed to
		/// SetSourceType keeps this value.
		/// </summary>
		private SourceType _source;

		public event Action<int> OnRegionCodeChanged;
		public event Action<int> OnAuditoriumCodeChanged;
		public event Action<int> OnStationCodeChanged;
		public event Action<int> OnMsuCodeChanged;
		public event Action<int> OnPositionNumberChanged;
		public event Action<bool> OnIsReserveChanged;
		public event Action<int> OnWaveChanged;
		public event Action<int> OnSubjectChanged;
		public event Action<int> OnExamChanged;
		public event Action OnChangeAuditorium;

		public AuditoriumInfoView()
		{
			var exam = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
			// Each label and its control fill the two columns of one row in turn.
			foreach (var row in new (string, Control)[] { ("Этап", _cbWave), ("Предмет", _cbSubject), ("Экзамен", _cbExam), ("Источник ЭМ", _lblSource) })
			{
				exam.Controls.Add(new Label { Text = row.Item1, AutoSize = true, Anchor = AnchorStyles.Left });
				exam.Controls.Add(row.Item2);
			}

			// The warning takes a full row under the four pairs.
			exam.Controls.Add(_lblWarning);
			exam.SetColumnSpan(_lblWarning, 2);
			Controls.Add(exam);
			Controls.Add(_auditorium);
			Size = new Size(900, 500);
			// Re-raising through lambdas lets the presenter subscribe to the view alone; with no
			// subscriber nothing is raised.
			_auditorium.OnRegionCodeChanged += x => OnRegionCodeChanged?.Invoke(x);
			_auditorium.OnAuditoriumCodeChanged += x => OnAuditoriumCodeChanged?.Invoke(x);
			_auditorium.OnStationCodeChanged += x => OnStationCodeChanged?.Invoke(x);
			_auditorium.OnMsuCodeChanged += x => OnMsuCodeChanged?.Invoke(x);
			_auditorium.OnPositionNumberChanged += x => OnPositionNumberChanged?.Invoke(x);
			_auditorium.OnIsReserveChanged += x => OnIsReserveChanged?.Invoke(x);
			// Raised on every selection change, also those made by SetWave, SetSubject and
			// SetExam.
			_cbWave.SelectedIndexChanged += (s, e) => OnWaveChanged?.Invoke(GetWaveCode());
			_cbSubject.SelectedIndexChanged += (s, e) => OnSubjectChanged?.Invoke(GetSubjectCode());
			_cbExam.SelectedIndexChanged += (s, e) => OnExamChanged?.Invoke(GetExamGlobalId());
		}

		public Dictionary<int, Region> Regions => _auditorium.Regions;
		public IList<Wave> Waves { get; set; }
		public IList<Subject> Subjects { get; set; }
		public IList<Exam> Exams { get; set; }

		public override bool ValidateForm(bool showMessages)
		{
			// The room control's own check comes first; its error text is extended, not replaced.
			var valid = _auditorium.IsValid(out var errorText);
			// The exam is required only while the combos are enabled, that is for a new exam; Trim
			// drops the leading line break when the room control reported nothing.
			if (_cbExam.Enabled && GetExamGlobalId() == 0)
			{
				valid = false;
				errorText = (errorText + Environment.NewLine + "Выберите этап, предмет и экзамен.").Trim();
			}

			// Messages are shown only when asked; the result is the same either way.
			if (!valid && showMessages)
				MessageBox.Show(this, errorText, "Сведения об аудитории", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return valid;
		}

		/// <summary>The settings are for a stored exam: they open once the exam is chosen.</summary>
		public void DisableExamSelection(bool disable)
		{
			// All three combos open or close together.
			_cbWave.Enabled = _cbSubject.Enabled = _cbExam.Enabled = !disable;
			DisableWizardSettings(!disable);
		}

		public void BindRegions(IList<Region> items) => _auditorium.BindRegions(items);

		public void BindWaves(IList<Wave> items)
		{
			Waves = items;
			Bind(_cbWave, items);
		}

		public void BindSubjects(IList<Subject> items)
		{
			Subjects = items;
			Bind(_cbSubject, items);
		}

		public void BindExams(IList<Exam> items)
		{
			Exams = items;
			Bind(_cbExam, items);
		}

		private static void Bind<T>(ComboBox comboBox, IList<T> items)
		{
			// Binding replaces all items, so any earlier selection is lost.
			comboBox.Items.Clear();
			comboBox.Items.AddRange(items.Cast<object>().ToArray());
		}

		public void SetRegionCodeEditable(bool isEditable) => _auditorium.SetRegionCodeEditable(isEditable);
		public void SetRegionCode(int regionCode) => _auditorium.SetRegionCode(regionCode);
		public void SetAuditoriumCode(int auditoriumCode) => _auditorium.SetAuditoryNumber(auditoriumCode);
		public void SetPositionNumber(int positionNumber) => _auditorium.SetPositionNumber(positionNumber);
		public void SetIsReserve(bool isReserv) => _auditorium.SetIsReserve(isReserv);
		public void SetMsuCode(int msuCode) => _auditorium.SetMsuCode(msuCode);
		public void SetStationCode(int stationCode) => _auditorium.SetStationCode(stationCode);

		public void SetWave(int waveCode)
		{
			// A code not in the bound waves, or no waves bound yet, selects null and clears the
			// combo.
			_cbWave.SelectedItem = Waves?.FirstOrDefault(x => x.WaveCode == waveCode);
		}

		public void SetSubject(int subjectCode, int examGlobalId = -1)
		{
			_cbSubject.SelectedItem = Subjects?.FirstOrDefault(x => x.SubjectCode == subjectCode);
			// The default -1 leaves the exam selection as it is.
			if (examGlobalId != -1)
				SetExam(examGlobalId);
		}

		public void SetExam(int exanGlobalId)
		{
			_cbExam.SelectedItem = Exams?.FirstOrDefault(x => x.ExamGlobalId == exanGlobalId);
		}

		public int GetRegionCode() => _auditorium.GetRegionCode();

		public void SetSourceType(int regionCode, SourceType? source = null)
		{
			// For example, a region whose source is unknown passes null and the label keeps the
			// earlier source.
			_source = source ?? _source;
			_lblSource.Text = _source.GetDescription();
		}

		public int GetStationCode() => _auditorium.GetStationCode();
		public int GetMsuCode() => _auditorium.GetMsuCode();
		public int GetAuditoriumCode() => _auditorium.GetAuditoryNumber();
		public int GetPositionNumber() => _auditorium.GetPositionNumber();
		public bool GetIsReserve() => _auditorium.GetIsReserve();
		/// <summary>
		/// Nothing selected reads as code 0 and as a null name or date.
		/// </summary>
		public int GetWaveCode() => (_cbWave.SelectedItem as Wave)?.WaveCode ?? 0;
		public string GetWaveName() => (_cbWave.SelectedItem as Wave)?.WaveName;
		public int GetSubjectCode() => (_cbSubject.SelectedItem as Subject)?.SubjectCode ?? 0;
		public string GetSubjectName() => (_cbSubject.SelectedItem as Subject)?.SubjectName;
		public int GetExamGlobalId() => (_cbExam.SelectedItem as Exam)?.ExamGlobalId ?? 0;
		public string GetExamDate() => (_cbExam.SelectedItem as Exam)?.ExamDate;
		public SourceType GetSourceType() => _source;

		public void SetWarning(bool existAct, bool examDate)
		{
			// The two messages are independent and joined; both false gives empty text, clearing
			// any earlier warning.
			_lblWarning.Text = (existAct ? "Для экзамена уже сохранен акт. " : string.Empty)
				+ (examDate ? "Дата экзамена не совпадает с текущей датой." : string.Empty);
		}
	}
}
