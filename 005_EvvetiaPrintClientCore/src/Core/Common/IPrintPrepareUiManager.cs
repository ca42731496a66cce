/*
 * Print-preparation texts (description, token default, participant count, key activation,
 * cannot-print) plus CanSaveOgg, SaveOggPath and SaveOggPathPrefix.
 */
namespace Evvetia.Print.Client.Core.Core.Common
{
    public interface IPrintPrepareUiManager
    {
        string Description { get; }

        string TokenDefaultMsg { get; }

		string ParticipantCountOnSubject { get; }

        string ActivateKeyByToken { get; }

	    string CantPrintText { get; }

	    bool CanSaveOgg { get; }

	    string SaveOggPath { get; }

	    string SaveOggPathPrefix { get; }
    }
}
