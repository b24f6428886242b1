/*
 * Holds one pending notification and raises an event when a new one arrives.
 */
using System;
using AltaTix.Core.Models;

namespace AltaTix.Core.Interfaces.Services
{
    public interface INotificationService
    {
        event EventHandler NotificationReceived;

        BaseNotificationItem GetNotification();

        void SetNotification(BaseNotificationItem model);
    }
}
