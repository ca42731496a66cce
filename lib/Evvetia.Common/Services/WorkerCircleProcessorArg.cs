using System;

namespace Evvetia.Common.Services
{
	/// <summary>
	/// Параметры периодической работы <see cref="WorkerProcessor.RunCircleProcess"/>.
	/// </summary>
	public class WorkerCircleProcessorArg
	{
		/// <param name="action">работа</param>
		/// <param name="period">период, секунды</param>
		/// <param name="runImmediately">первый раз выполнить сразу, не дожидаясь периода</param>
		public WorkerCircleProcessorArg(Action action, int period, bool runImmediately)
		{
			Action = action;
			Period = TimeSpan.FromSeconds(period);
			RunImmediately = runImmediately;
		}

		public Action Action { get; }

		public TimeSpan Period { get; }

		public bool RunImmediately { get; }
	}
}
