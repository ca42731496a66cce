using Evvetia.ValidationMessage.Enums;

namespace UICommon
{
    /// <summary>
    /// One row of an <see cref="ItemsContainer"/>: a named check result with its text and, for a
    /// failure, the error details shown on demand.
    /// </summary>
    public class Item
    {
        public Item(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public CheckRuleResult CheckResult { get; set; }

        public string Text { get; set; }

        public DataError DataError { get; set; }

        public object Data { get; set; }
    }
}
