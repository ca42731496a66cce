namespace Evvetia.Common.Infrastructure.Enums
{
	/// <summary>
	/// Действие, записываемое в журнал станции.
	/// </summary>
	public enum ActionEnum
	{
		Default = 0,
		StartApp,
		WorkOnSettings,
		IsComputerInfoSaved,
		StationInfoOkBtnClick,
		SetParticipantsCount,
		changeParticipantsCount,
		changeAdditionalParticipantsCount,
		FixedGetKeyFromServiceportal,
		FixedLoadSessionKeyOnPortal,
		EvvetiaListOnCdNotFound,
		FailCatchListFiles,
		StartPrintProcess,
		StartPrintEvvetia,
		/// <summary>Запись о печати ЭМ: пишется под именами Print и PrintEvvetia, читается под PrintAgainCompleted и Print_EvvetiaCodes.</summary>
		PrintEvvetia,
		Print = PrintEvvetia,
		PrintAgainCompleted = PrintEvvetia,
		Print_EvvetiaCodes = PrintEvvetia,
		Brak,
		PrintIsBreaked,
		EndedPrintEvvetia,
		EndPrintAllEvvetia,
		StudentPrinted,
		StudentAdditionalPrinted,
		StudentPrintedIsOK,
		StudentPrintedIsBad,
		Print_TestPage,
		Print_TestRangePage,
		PrintProtokol,
		Protocol_DownLoaded,
		Protocol_Printed
	}
}
