namespace Evvetia.Entities.Entity
{
    public class CryptoEvvetiaHeader
    {
        public EvvetiaHeader EvvetiaHeader { get; set; }
    }

    /// <summary>
    /// A variant file as read: its header, the encrypted content and the hash of the original
    /// content that decryption is checked against.
    /// </summary>
    public class CryptoEvvetia : CryptoEvvetiaHeader
    {
        public byte[] EncryptedEvvetia { get; set; }

        public byte[] OriginalHash { get; set; }
    }
}
