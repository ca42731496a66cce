using Evvetia.Extension;
using Evvetia.Print.Client.Core.Services.EvvetiaManager;
using Evvetia.Print.DemoKims.Oge;

namespace Evvetia.Print.Client.Oge.Services
{
    public class DemoEvvetiaResourceService : IDemoEvvetiaResource
    {
        /// <summary>
        /// Demo resources are read from the DemoEvvetiaResourceOge assembly, not from this one.
        /// </summary>
        public byte[] Get(string resourceName) => EmbadedResuorces.Get(resourceName, typeof(DemoEvvetiaResourceOge).Assembly);

        public byte[] GetAudioFile(int subjectCode = 1)
        {
            // Any code other than 1 becomes 9. For example, 5 gives "09_audio_Oge.ogg", so only
            // two files are ever requested.
            if (subjectCode != 1)
                subjectCode = 9;

            string resourceName = $"{subjectCode:00}_audio_Oge.ogg";
            return Get(resourceName);
        }
    }
}
