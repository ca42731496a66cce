/*
 * Fills the auditorium step from the current exam's stored auditorium info, or from the stored
 * station data when there is none, and writes the entered codes back when the user goes on. The
 * view's wave, subject and exam events come back here to rebind the exam list and set the warning.
 * An exam without auditorium info is new: TryToNext copies its wave, subject and exam id from the
 * view once, then locks the selection.
 */
using System;
using System.Linq;
using Evvetia.Common.Helper;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Services.RegionSourceManagers;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Repository;

namespace Evvetia.Print.Client.Core.Wizard.MVP
{
	/// <summary>
	/// The station, room and exam of the print: the codes are taken from the current exam (for a new
	/// exam from the stored station data) and stored when the user goes on; a new exam is chosen by
	/// wave, subject and date and stored then.
	/// </summary>
	public class AuditoriumInfoPresenter : PrintWizardPresenterBase<IAuditoriumInfoView>
	{
		private readonly RegionRepository _regionRepository;
		private readonly WaveRepository _waveRepository;
		private readonly SubjectRepository _subjectRepository;
		private readonly ExamRepository _examRepository;
		private readonly StationInfoRepository _stationInfoRepository;
		private readonly IRegionSourceManager _regionSourceManager;

		public AuditoriumInfoPresenter(IAuditoriumInfoView view, WizardType wizardType, RegionRepository regionRepository,
			WaveRepository waveRepository, SubjectRepository subjectRepository, ExamRepository examRepository,
			StationInfoRepository stationInfoRepository, IRegionSourceManager regionSourceManager)
			: base(view, wizardType)
		{
			_regionRepository = regionRepository;
			_waveRepository = waveRepository;
			_subjectRepository = subjectRepository;
			_examRepository = examRepository;
			_stationInfoRepository = stationInfoRepository;
			_regionSourceManager = regionSourceManager;
			// A region code typed in the room control shows its source; when the manager knows no
			// source for that code, the null passed keeps the source the view already holds.
			View.OnRegionCodeChanged += code => View.SetSourceType(code, _regionSourceManager.GetSourceByRegion(code)?.Source);
			// Both wave and subject rebind the exams, as the filter needs both codes; an unchosen
			// one reads as 0.
			View.OnWaveChanged += code => BindExams();
			View.OnSubjectChanged += code => BindExams();
			View.OnExamChanged += SetWarning;
		}

		/// <summary>The exams of the chosen wave and subject.</summary>
		private void BindExams()
		{
			View.BindExams(_examRepository.GetAllExams()
				.Where(x => x.WaveCode == View.GetWaveCode() && x.SubjectCode == View.GetSubjectCode()).ToList());
		}

		/// <summary>
		/// Warns when another stored exam already has the chosen exam, and when its date is not today.
		/// </summary>
		private void SetWarning(int examGlobalId)
		{
			var date = View.GetExamDate();
			// The act warning needs a chosen exam (id not 0) other than the current one and absent
			// from the not-used exams: id 42, current 7 and no not-used 42 gives the warning.
			var existAct = examGlobalId != 0 && examGlobalId != Events.GetExamInfo()?.ExamGlobalId
				&& _examRepository.GetNotUsedExams().All(x => x.ExamGlobalId != examGlobalId);
			// No exam chosen means a null date and no date warning; otherwise only the day parsed
			// with the application's culture is compared with today.
			View.SetWarning(existAct, !string.IsNullOrEmpty(date) && DateTime.Parse(date, CultureApp.GetCulture()).Date != DateTime.Today);
		}

		public override string StepName => "Сведения об аудитории";

		public override string Description { get; protected set; } = "Укажите сведения о ППЭ и аудитории";

		public override void DisplayStep()
		{
			base.DisplayStep();
			// Lists are bound first because SetWave and SetSubject look their values up in them.
			View.BindRegions(_regionRepository.GetAll());
			View.BindWaves(_waveRepository.GetAll());
			View.BindSubjects(_subjectRepository.GetAll());
			var exam = Events.GetExamInfo();
			var ai = exam?.AuditoriumInfo;
			if (ai == null)
			{
				var station = _stationInfoRepository.Get();
				if (station != null)
				{
					View.SetRegionCode(station.RegionCode);
					View.SetSourceType(station.RegionCode, _regionSourceManager.GetSourceByRegion(station.RegionCode)?.Source);
					View.SetMsuCode(station.MsuCode);
					View.SetStationCode(station.StationCode);
					View.SetPositionNumber(station.PositionNumber);
					View.SetIsReserve(station.IsReserve);
				}

				View.DisableExamSelection(false);
				return;
			}

			View.SetRegionCode(ai.RegionCode);
			View.SetSourceType(ai.RegionCode, ai.Source);
			View.SetMsuCode(ai.MsuCode);
			View.SetStationCode(ai.StationCode);
			View.SetAuditoriumCode(ai.AuditoriumCode);
			View.SetPositionNumber(ai.PositionNumber);
			View.SetIsReserve(ai.IsReserve);
			// Selecting the wave and then the subject raises the view's events that rebind the
			// exam list, so the exam id passed to SetSubject can be found in it.
			View.SetWave(exam.WaveCode);
			View.SetSubject(exam.SubjectCode, exam.ExamGlobalId);
			View.DisableExamSelection(true);
		}

		/// <summary>Stores the codes entered (and a new exam with its wave, subject and date), then goes on.</summary>
		public override bool TryToNext()
		{
			if (!View.ValidateForm(true))
				return false;
			var exam = Events.GetExamInfo();
			// A new exam: wave, subject and exam id are copied from the view only here, and the
			// new info is tied to the exam's key.
			if (exam != null && exam.AuditoriumInfo == null)
			{
				exam.WaveCode = View.GetWaveCode();
				exam.SubjectCode = View.GetSubjectCode();
				exam.ExamGlobalId = View.GetExamGlobalId();
				exam.AuditoriumInfo = new AuditoriumInfo { ExamInfoId = exam.Key };
				View.DisableExamSelection(true);
			}

			// With no current exam nothing is stored, yet the wizard still moves on.
			if (exam?.AuditoriumInfo != null)
			{
				Events.ChangeRegionCode(View.GetRegionCode(), View.GetMsuCode(), View.GetStationCode(), View.GetPositionNumber());
				exam.AuditoriumInfo.RegionCode = View.GetRegionCode();
				exam.AuditoriumInfo.MsuCode = View.GetMsuCode();
				exam.AuditoriumInfo.StationCode = View.GetStationCode();
				exam.AuditoriumInfo.AuditoriumCode = View.GetAuditoriumCode();
				exam.AuditoriumInfo.PositionNumber = View.GetPositionNumber();
				exam.AuditoriumInfo.IsReserve = View.GetIsReserve();
				exam.AuditoriumInfo.Source = View.GetSourceType();
				exam.AuditoriumInfoComplete = true;
				Events.SaveAuditoriumInfo(exam);
				Events.RaiseAuditoryChanged(this);
			}

			return ToNextStep();
		}
	}
}
