/*
 * Derived classes choose the Notifications object for an auditory and the subject's blank set
 * type; GetNotifications then builds its check list and returns the resulting report.
 */
using Scanner.Engine.Core;
using Scanner.Engine.Dto;
using Scanner.Engine.Interfaces;
using Scheduler.Core.Enums;
using System.Collections.Generic;

namespace Scanner.Engine.Services
{
    public abstract class BaseNotificationService: INotificationService
    {
        protected abstract Notifications Factory(Auditory auditory, BlankSetType blankSetType);

        public IEnumerable<NotificationItem> GetNotifications(Auditory auditory, Subject subject) => 
            Factory(auditory, subject.BlankSetType).BuildCheckList().BuildReport();
    }
}
