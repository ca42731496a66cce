/*
 * Decrypts a material's data for a window. Decrypt asks the key selector for the key stored for
 * the material's package, position and listening flag. When a CSP key was found, the key bytes are
 * deserialized as a key exchange and decrypted with the certificate's key; otherwise they are read
 * as a Windows-1251 password. Any failure is logged and yields null instead of an exception, and
 * DescriptAsync runs the same work on the thread pool.
 */
namespace Evvetia.Print.Client.Core.Services
{
    using System;

    using Evvetia.Common.AutofacImpl;
    using Evvetia.Common.Infrastructure;
    using Evvetia.Crypto.Infrastructure;
    using Evvetia.Crypto.Infrastructure.Extensions;
    using Evvetia.Crypto.Interfaces;
    using Evvetia.Crypto.Interfaces.Entities;
    using Evvetia.Print.Client.Core.Crypto;
    using Evvetia.Print.Client.Core.Services;
    using Evvetia.Serializer.Serializer;
    using System.Windows.Forms;
    using System.Threading.Tasks;
    using Evvetia.Print.Client.Core.Core.Common;
    using System.Linq;
    using Evvetia.Crypto.Infrastructure.KeyExchangeItems.KeyExchangeEntities;
    using System.Text;

    /// <summary>ICryptoService
    /// The crypto service cover.
    /// </summary>
    public class CryptoServiceCover
    {
        #region Fields

        /// <summary>
        /// The crypto service.
        /// </summary>
        private readonly ICryptoService _cryptoService = AutofacBuilder.Get<ICryptoService>();
        /// <summary>
        /// Static, so these are resolved once for the class and shared by every instance.
        /// </summary>
        private static readonly ICryptoKeySelector _cryptoKeySelector = AutofacBuilder.Get<ICryptoKeySelector>();
        private static readonly IBSerializer _serializer = AutofacBuilder.Get<IBSerializer>();
        /// <summary>
        /// The logger.
        /// </summary>
        private readonly ILogger _logger = AutofacBuilder.Get<ILogger>();

        /// <summary>
        /// The owner.
        /// </summary>
        private IWin32Window _owner;

        #endregion

        #region Events

        /// <summary>
        /// The try initialize token context.
        /// </summary>
        public event Action<CheckTokenState> TryInitializeTokenContext;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CryptoServiceCover"/> class.
        /// </summary>
        /// <param name="owner">
        /// The owner.
        /// </param>
        public CryptoServiceCover(IWin32Window owner)
        {
            _owner = owner;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The decrypt.
        /// </summary>
        /// <param name="evvetia">
        /// The evvetia.
        /// </param>
        /// <param name="isListening">
        /// The is listening.
        /// </param>
        /// <returns>
        /// The <see cref="byte"/>.
        /// </returns>
        public byte[] Decrypt(DataEvvetia evvetia, bool isListening)
        {
            IntPtr owner = IntPtr.Zero;

            // The window handle is read through AppManager.Invoke rather than directly, because
            // Decrypt can be running on the pool thread DescriptAsync uses.
            AppManager.Invoke(() =>
            {
                owner = _owner.Handle;
            });

            try
            {
                // A missing PackageId is passed as Guid.Empty.
                var encryptedKey = _cryptoKeySelector.GetKey(evvetia.PackageId ?? Guid.Empty, evvetia.PackagePosition, isListening);
                if (AppConfigContainer.IsKeyToDecryptEvvetiaLoad() == KeyLoadStatus.CspKeyFounded)
                {
                    var keyExchange = _serializer.Deserialize<KeyExchange>(encryptedKey);
                    var cspKey = keyExchange.ToCspKey(_cryptoService.GetCertificate());
                    return _cryptoService.Decrypt(evvetia.CryptoEvvetia.EncryptedEvvetia.ToArray(), evvetia.CryptoEvvetia.OriginalHash.ToArray(), cspKey.SystemIdentity);
                } else
                {
                    // Code page 1251 turns the key bytes into a password string, which is set on
                    // the crypto service just before this branch decrypts.
                    var crypPassword = Encoding.GetEncoding(1251).GetString(encryptedKey);
                    _cryptoService.SetPassword(crypPassword);
                    return _cryptoService.Decrypt(evvetia.CryptoEvvetia.EncryptedEvvetia.ToArray(), evvetia.CryptoEvvetia.OriginalHash.ToArray());
                }
            } catch (Exception e)
            {
                // Callers must check for null, which stands for any failure in key lookup,
                // deserialization or decryption.
                _logger.Error(e, true);
                return null;
            }
        }

        public Task<byte[]> DescriptAsync(DataEvvetia evvetia, bool isLisenning)
        {
            // The result of the task is null when Decrypt failed.
            return Task.Run<byte[]>(() => { return Decrypt(evvetia, isLisenning); });
        }
        #endregion


    }

}
