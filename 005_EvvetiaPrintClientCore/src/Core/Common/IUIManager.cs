/*
 * Collects the variant-specific strings and header colors used across the client UI, plus the
 * IsEge flag and a RegeditKey value. Most members are fixed texts for token, act, journal and
 * listening screens. Three methods build error messages for a given evvetiaNumber instead.
 */
using System.Drawing;
using Evvetia.Entities.Entity;

namespace Evvetia.Print.Client.Core.Core.Common
{
	public interface IUIManager
	{
		string NeededActivateKeyByToken { get; }

		bool IsEge { get; }

		string RegeditKey { get; }

		string StationMessage { get; }

		/// <summary>
		/// The methods are named by error code. Only 301 also receives the EvvetiaHeader, so only
		/// that message can draw on header data.
		/// </summary>
		string Get301ErrorMessage(string evvetiaNumber, EvvetiaHeader evvetiaHeader);

		string Get302ErrorMessage(string evvetiaNumber);

		string Get306ErrorMessage(string evvetiaNumber);

		/// <summary>
		/// These token texts cover the form, the refresh button and each validation state: valid,
		/// waiting, error and damaged.
		/// </summary>
		string TokenFormMessageText { get; }

		string TokenAccessToEmMessage { get; }

		string TokenFormRefreshButtonText { get; }

		string TokenValidationValidMessage { get; }

		string TokenValidationWaitMessage { get; }

		string TokenValidationErrorMessage { get; }

		string TokenValidationDamagedMessage { get; }

		string CheckTokenViewDescription { get; }

		string CheckTokenViewParticipantCountOnSubject { get; }

		string CheckTokenDriverText { get; }

		string TokenDriverNotFound { get; }

		string CheckTokenText { get; }

		string SaveActTitleText { get; }

		string SaveActText { get; }

		string SaveJournalText { get; }

		string ListeningForceRequestMsg { get; }

		string ListeningDefaultText { get; }

		string ListeningTokenBtnDefaultText { get; }

		string ListeningTryAgainText { get; }

		Color HeaderBackground { get; }

		Color HeaderForeColor { get; }

		string CantPrintText { get; }
	}
}
