namespace Scanner.Engine.Dto
{
    /// <summary>
    /// AuditoryWasMissing can be true even when IsLoaded is true.
    /// </summary>
    internal class LoadJournalResult
    {
        /// <summary>
        /// Загружен ли журнал
        /// </summary>
        public bool IsLoaded { get; set; }

        /// <summary>
        /// Была ли загружена не все аудитории
        /// </summary>
        public bool AuditoryWasMissing { get; set; }
    }
}
