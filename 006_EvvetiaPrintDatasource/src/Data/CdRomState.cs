namespace Evvetia.Print.Datasource.Data
{
    /// <summary>
    /// Describes the disc in the drive, per the trailing notes.
    /// </summary>
    public enum CdRomState
    {
        Warning, // В дисководе нет диска
        Good, // В дисководе есть отформатированный диск
        Bad // В дисководе есть неотформатированный диск
    }
}
