/*
 * Description and token default message strings, supplied by an implementation.
 */
namespace Evvetia.Print.Client.Core.Core.Common
{
    public interface IPrintCompleteUiManager
    {
        string Description { get; }

        string TokenDefaultMsg { get; }
    }
}
