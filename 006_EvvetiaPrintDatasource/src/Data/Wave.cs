/*
 * Wave entity with a code and a name. It shows as its name, or as a prompt to choose a stage when
 * the code is -1.
 */
using Evvetia.Entities;

namespace Evvetia.Print.Datasource.Data
{
    public class Wave : GuidEntity
    {
        /// <summary>
        /// Unlike the region and subject codes, this one has no XmlIgnore, so it survives XML
        /// serialization.
        /// </summary>
        public int WaveCode
        {
            get;
            set;
        }

        public string WaveName
        {
            get;
            set;
        }

        /// <summary>
        /// ctor.
        /// </summary>
        public Wave()
        {
        }

        /// <summary>
        /// ctor.
        /// </summary>
        public Wave(int code,string name)
        {
            WaveCode = code;
            WaveName = name;
        }

        /// <summary>
        /// Выводит стоку с названием волны
        /// </summary>
        public string WaveNameString()
        {
            // The prompt depends on the code, not the name. Any other code returns WaveName as it
            // is, even null, so ToString can return null.
            if (WaveCode == -1)
            {
                return "Выберите этап...";
            }

            return WaveName;
        }

        public override string ToString()
        {
            return WaveNameString();
        }
    }
}
