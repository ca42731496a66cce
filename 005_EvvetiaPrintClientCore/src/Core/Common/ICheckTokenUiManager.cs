/*
 * Exposes the encryption type and token-check texts: driver missing, default, waiting, error and
 * damaged messages, plus the validate button label.
 */
using Evvetia.Common.Configurations;

namespace Evvetia.Print.Client.Core.Core.Common
{
    public interface ICheckTokenUiManager
    {
        EncryptionType EncryptionType { get; }

        string TokenDriverNotFound { get; }

        string DefaultMessage { get; }

        string AwaitMessage { get; }

        string ErrorMessage { get; }

        string TokenDamageMessage { get; }

        string ValidateBtnText { get; }
    }
}
