using System.ComponentModel;

namespace Evvetia.Print.Datasource.Enum
{
    public enum SourceType
    {
        [Description("None")]
        None,
        [Description("CD-диск")]
        Cd,
        [Description("Флеш-накопитель")]
        Flash,
        [Description("Интернет")]
        Internet,
        /// <summary>
        /// This alias has Internet's value, 3, so the OGE_20 member after it gets 4 and has no
        /// Description.
        /// </summary>
        [Description("Интернет")]
        PerpetrationInternet = Internet,
        OGE_20
    }
}
