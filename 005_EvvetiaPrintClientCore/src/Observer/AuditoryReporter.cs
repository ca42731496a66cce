/*
 * Observes auditory updates from the scanner engine and records the auditorium code on the current
 * exam when none is set yet. Each OnNext call reads the exam from the event logger and fills in or
 * creates its auditorium record, using station data from the repository. It then saves the record
 * and raises the auditory-changed event. A code already above zero is kept, so only the first
 * positive code is recorded. Failures during an update are logged rather than passed back to the
 * provider.
 */
using System;
using Evvetia.Common.Infrastructure;
using Evvetia.Common.Observer;
using Evvetia.Print.Client.Core.Core;
using Loggers = Evvetia.Print.Client.Core.Core.Loggers;
using Evvetia.Print.Datasource.Data;
using Evvetia.Print.Datasource.Repository;
using Auditory = Scanner.Engine.Dto.Auditory;

namespace Evvetia.Print.Client.Core.Observer
{
	public class AuditoryReporter : IObserver<Auditory>
	{
		#region Fields

		private readonly ILogger _logger;
		private readonly AuditoriumInfoRepository _auditoriumInfoRepository;
		private readonly StationInfoRepository _stationInfoRepository;
		/// <summary>
		/// Handle returned by the provider's Subscribe; disposing it detaches this observer.
		/// </summary>
		private IDisposable _unsubscriber;

		public AuditoryReporter(ILogger logger, AuditoriumInfoRepository auditoriumInfoRepository, StationInfoRepository stationInfoRepository)
		{
			_logger = logger;
			_auditoriumInfoRepository = auditoriumInfoRepository;
			_stationInfoRepository = stationInfoRepository;
		}

		#endregion Fields

		#region Methods

		public virtual void Subscribe(IObservable<Auditory> provider)
		{
			// A null provider is ignored, and _unsubscriber stays unset.
			if (provider != null)
			{
				_unsubscriber = provider.Subscribe(this);
			}
		}

		public virtual void Unsubscribe()
		{
			_unsubscriber.Dispose();
		}

		public void OnNext(Auditory auditory)
		{
			try
			{
				var examInfo = Loggers.Events.GetExamInfo();
				// For example, if code 12 is already stored, an update carrying 105 is dropped,
				// while a stored 0 is overwritten with 105.
				if (examInfo.AuditoriumInfo?.AuditoriumCode > 0)
				{
					return;
				}

				if (examInfo.AuditoriumInfo == null)
				{
					// With no auditorium record yet, one is built from the station's region,
					// station code, MsuCode, position and reserve flag, and linked to the exam by
					// its key.
					var station = _stationInfoRepository.Get();
					var auditoriumInfo = new AuditoriumInfo
					{
						ExamInfoId = examInfo.Key,
						AuditoriumCode = auditory.Code,
						MsuCode = station.MsuCode,
						RegionCode = station.RegionCode,
						IsReserve = station.IsReserve,
						StationCode = station.StationCode,
						PositionNumber = station.PositionNumber
					};

					examInfo.AuditoriumInfo = auditoriumInfo;
				}
				else
				{
					examInfo.AuditoriumInfo.AuditoriumCode = auditory.Code;
				}

				// The record is stored before listeners are notified of the change.
				Loggers.Events.SaveAuditoriumInfo(examInfo);
				Loggers.Events.RaiseAuditoryChanged(this);
			}
			catch (Exception ex)
			{
				_logger.Error(ex);
			}
		}

		public void OnError(Exception error)
		{
			_logger.Error(error);
		}

		/// <summary>
		/// Completing the stream detaches this observer.
		/// </summary>
		public void OnCompleted()
		{
			Unsubscribe();
		}

		#endregion Methods
	}
}
