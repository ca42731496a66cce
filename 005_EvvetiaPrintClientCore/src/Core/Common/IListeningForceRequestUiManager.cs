/*
 * Message, token default message and commit button text, supplied by an implementation.
 */
namespace Evvetia.Print.Client.Core.Core.Common
{
	public interface IListeningForceRequestUiManager
	{
		string Message { get; }
		string TokenDefaultMessage { get; }
		string CommitBtnText { get; }
	}
}
