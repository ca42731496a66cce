namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// Enum for debugging messages
    /// </summary>
    public enum ImageType
    {
        /// <summary>
        /// Named states used to pick an icon for a message.
        /// </summary>
        Warning,
        Good,
        Info,
        Bad,
        Find,
        DecryptError,
        Breaked
    }
}
