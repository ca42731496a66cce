namespace Evvetia.Common.Infrastructure.Enums
{
	/// <summary>
	/// Состояние печати документа.
	/// </summary>
	public enum PrintDocumentStatus
	{
		NotConfirmed = 0,
		/// <summary>Успешно напечатан и подтверждён: ставится как Total, читается как Success, PrintSuccessfully, NormalCompleted.</summary>
		Success,
		Total = Success,
		PrintSuccessfully = Success,
		NormalCompleted = Success,
		NotApproved,
		Resend,
		Error,
		FailPaper,
		FailPrinted,
		FailUnknown,
		NameNotFound,
		WrongPrintedExam,
		Break,
		Deleted
	}
}
