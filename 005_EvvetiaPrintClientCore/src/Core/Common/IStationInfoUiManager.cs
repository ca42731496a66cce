/*
 * A message, whether to show an attention mark, an auditorium caption error text, and the
 * encryption type.
 */
using Evvetia.Common.Configurations;

namespace Evvetia.Print.Client.Core.Core.Common
{
	public interface IStationInfoUiManager
    {
        string Message { get; }

        bool ShowAttention { get; }

        string AuditriumCaptionErrorMessage { get; }

        EncryptionType EncryptionType { get; }
    }
}
