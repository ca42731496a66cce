namespace Evvetia.ProtocolEntities
{
    /// <summary>
    /// Why scanning ended, as the scanner records it: the values are those of EndExamReason.
    /// None when no scanning was done.
    /// </summary>
    public enum NoScanReason
    {
        None = 0,
        Normal = 1,
        Blank = 2,
        Complete = 3,
        GosExamEnd = 4
    }
}
