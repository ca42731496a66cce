using System.Collections.Generic;

namespace Evvetia.ProtocolEntities.PreListeningProtocol
{
    /// <summary>
    /// Decrypted content of a listening file: its audio files.
    /// </summary>
    public class VoiceEvvetiaItem
    {
        public IEnumerable<VoiceEvvetiaWav> VoiceEvvetiaWav { get; set; }
    }

    public class VoiceEvvetiaWav
    {
        public string Name { get; set; }

        public byte[] Data { get; set; }
    }
}
