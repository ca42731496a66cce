/*
 * Names a set of message states. None of them has an explicit value, so each member's number is
 * its position in the list, starting at 0 for Warning.
 */
namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// Enum for debugging messages
    /// </summary>
    public enum ImageType
    {
        /// <summary>
        /// Adding a member anywhere but the end renumbers every later member.
        /// </summary>
        Warning,
        Good,
        Info,
        Bad,
        Find,
        DecryptError,
        Breaked,
        ArmEvvetia,
        LosfEvvetia,
        Dev,
        Error,
        EvvetiaNoCompatible,
        EvvetiaNotFound,
        Failed,
        Inprogress,
        Ready,
        NotReady,
        None,
        Normal,
        NotBing,
        Printing,
        Success,
        Text,
        Unloaded
    }
}
