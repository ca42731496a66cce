/*
 * Supplies the exam type and fixed message strings for a requirements check: test range, crypto,
 * token, act-saving and test-print texts, and the internet-package prompt.
 */
using Scheduler.Core.Enums;

namespace Evvetia.Print.Client.Core.Core.Common
{
	public interface ICheckRequirementsUiManager
	{
		ExamType ExamType { get; }
		string TestRangeInfoText { get; }
		string TestRangeText { get; }
		string CryptoInfoText { get; }
		string CheckTokenNeededText { get; }
		string TestRangeNotDoneText { get; }
		string SaveActText { get; }
		string TestTokenSuccessText { get; }
		string TestRangeNeededText { get; }
		string TestPrintQuestion { get; }
		string TestRangeSuccessText { get; }
		string NeedToLoadInternetPackageMessage { get; }
	}
}
