using System.Collections.Generic;
using Scanner.Engine.Core;
using Scanner.Engine.Dto;

namespace Scanner.Engine.Interfaces
{
    /// <summary>
    /// Сервис подготовки озведомлений участников  ЕГЭ
    /// </summary>
    public interface INotificationService
    {
        /// <summary>
        /// Получить уведомления
        /// </summary>
        /// <param name="auditory">Аудитория</param>
        /// <param name="subject">Предмет</param>
        /// <returns>Уведомления, которые надо напечатать для данной аудитории</returns>
        IEnumerable<NotificationItem> GetNotifications(Auditory auditory, Subject subject);
    }
}
