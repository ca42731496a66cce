/*
 * Records the outcome of one check as a CheckRuleResult level and a message, with an optional
 * longer description. Each of the four level methods goes through Set, so Result and Message
 * always change together while Description is left untouched.
 */
using Evvetia.ValidationMessage.Enums;

namespace Scanner.Engine.Dto
{
    public class CheckItem
    {
        public CheckRuleResult Result { get; set; }

        public string Message { get; set; }

        public string Description { get; set; }

        public bool ShowDescription => !string.IsNullOrEmpty(Description);

        public void Success(string message) => Set(CheckRuleResult.Success, message);

        public void Info(string message) => Set(CheckRuleResult.Info, message);

        public void Warning(string message) => Set(CheckRuleResult.Warning, message);

        public void Error(string message) => Set(CheckRuleResult.Error, message);

        private void Set(CheckRuleResult result, string message)
        {
            Result = result;
            Message = message;
        }
    }
}
