namespace Scanner.Engine.Core
{
    /// <summary>
    /// Описание уведомлений, предупреждений, запретов для экрана штаба ППЭ
    /// </summary>
    public class StaffNotifications : Notifications
    {
        /// <summary>
        /// Создание списка контрольных проверок
        /// </summary>
        /// <returns></returns>
        public override Notifications BuildCheckList()
        {
            // Only the missing statement blocks export on the staff screen; the other checks only
            // warn. Codes not listed here are never reported for the staff room.
            CheckList.Add(NotificationCode.Code2, NotificationState.Forrbidden);
            CheckList.Add(NotificationCode.Code9, NotificationState.Warning);
            CheckList.Add(NotificationCode.Code11, NotificationState.Warning);
            CheckList.Add(NotificationCode.Code12, NotificationState.Warning);
            CheckList.Add(NotificationCode.Code13, NotificationState.Warning);
            CheckList.Add(NotificationCode.Code15, NotificationState.Warning);

            return this;
        }
    }
}
