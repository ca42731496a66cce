namespace Scanner.Engine.Enums
{
    /// <summary>
    /// Kind of scanning station; Kind4 stations also require a comment on every bad-format image.
    /// </summary>
    public enum StationMode
    {
        Default = 0,
        Kind4 = 4
    }
}
