/*
 * Region entity. Its text form is the region name, or a prompt to choose a region when no name is
 * set.
 */
using System.Xml.Serialization;
using Evvetia.Entities;

namespace Evvetia.Print.Datasource.Data
{
    public class Region : GuidEntity
    {
        /// <summary>
        /// The code is left out of XML serialization, so a region read back from XML keeps the
        /// default 0.
        /// </summary>
        [XmlIgnore]
        public int RegionCode
        {
            get;
            set;
        }

        public string RegionName
        {
            get;
            set;
        }

        /// <summary>
        /// ctor.
        /// </summary>
        public Region()
        {
        }

        /// <summary>
        /// Выводит стоку с названием региона
        /// </summary>
        public string RegionNameString()
        {
            // A null name and an empty name both give the prompt. A name made only of spaces is
            // returned unchanged.
            if (string.IsNullOrEmpty(RegionName))
            {
                return "Выберите регион...";
            }

            return RegionName;
        }

        public override string ToString()
        {
            return RegionNameString();
        }
    }
}
