using System.Linq;
using Evvetia.Common.MVP.Wizard;
using Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Client.Core.Services.RegionSourceManagers;
using Evvetia.Print.Client.Core.Wizard.MVP.Interfaces;
using Evvetia.Print.Datasource.Repository;

namespace Evvetia.Print.Client.Core.Wizard.MVP
{
	/// <summary>
	/// The station, room and exam of the print: the codes are taken from the current exam and
	/// stored when the user goes on.
	/// </summary>
	public class AuditoriumInfoPresenter : PrintWizardPresenterBase<IAuditoriumInfoView>
	{
		private readonly RegionRepository _regionRepository;
		private readonly WaveRepository _waveRepository;
		private readonly SubjectRepository _subjectRepository;
		private readonly IRegionSourceManager _regionSourceManager;

		public AuditoriumInfoPresenter(IAuditoriumInfoView view, WizardType wizardType, RegionRepository regionRepository,
			WaveRepository waveRepository, SubjectRepository subjectRepository, IRegionSourceManager regionSourceManager)
			: base(view, wizardType)
		{
			_regionRepository = regionRepository;
			_waveRepository = waveRepository;
			_subjectRepository = subjectRepository;
			_regionSourceManager = regionSourceManager;
			View.OnRegionCodeChanged += code => View.SetSourceType(code, _regionSourceManager.GetSourceByRegion(code)?.Source);
		}

		public override string StepName => "Сведения об аудитории";

		public override string Description { get; protected set; } = "Укажите сведения о ППЭ и аудитории";

		public override void DisplayStep()
		{
			base.DisplayStep();
			View.BindRegions(_regionRepository.GetAll());
			View.BindWaves(_waveRepository.GetAll());
			View.BindSubjects(_subjectRepository.GetAll());
			var exam = Events.GetExamInfo();
			var ai = exam?.AuditoriumInfo;
			if (ai == null)
				return;
			View.SetRegionCode(ai.RegionCode);
			View.SetSourceType(ai.RegionCode, ai.Source);
			View.SetMsuCode(ai.MsuCode);
			View.SetStationCode(ai.StationCode);
			View.SetAuditoriumCode(ai.AuditoriumCode);
			View.SetPositionNumber(ai.PositionNumber);
			View.SetIsReserve(ai.IsReserve);
			View.SetWave(exam.WaveCode);
			View.SetSubject(exam.SubjectCode, exam.ExamGlobalId);
			View.DisableExamSelection(true);
		}

		/// <summary>Stores the codes entered, then goes on.</summary>
		public override bool TryToNext()
		{
			if (!View.ValidateForm(true))
				return false;
			var exam = Events.GetExamInfo();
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
