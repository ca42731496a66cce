using Evvetia.Creator;

namespace Evvetia.Creator.ReadWriteCryptoEvvetia
{
    public interface ICryptoEvvetiaCreator
    {
        byte[] ReadEvvetiaWithMetadata<T>(byte[] content, out T metadata);
    }

    /// <summary>
    /// Splits decrypted content into its metadata text and the content itself (format in EvvetiaFileReader).
    /// </summary>
    public class CryptoEvvetiaCreator : ICryptoEvvetiaCreator
    {
        /// <summary>
        /// The metadata is text, so T is string or object.
        /// </summary>
        public byte[] ReadEvvetiaWithMetadata<T>(byte[] content, out T metadata)
        {
            using (var reader = EvvetiaFileReader.Open(content, "EVVM"))
            {
                metadata = (T)(object)reader.ReadStr();
                return reader.ReadBlob();
            }
        }
    }
}
