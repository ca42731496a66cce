namespace UICommon
{
    /// <summary>
    /// Details of a failed item: window title, the red headline, the error header and the
    /// instructions text.
    /// </summary>
    public class DataError
    {
        public string Title { get; set; }

        public string RedText { get; set; }

        public string Header { get; set; }

        public string Text { get; set; }
    }
}
