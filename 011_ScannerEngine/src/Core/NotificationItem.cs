/*
 * Holds one notification's state, code and message text.
 */
namespace Scanner.Engine.Core
{
    public class NotificationItem
    {
        public NotificationState State { get; set; }

        public NotificationCode Code { get; set; }

        public string Message { get; set; }
    }
}
