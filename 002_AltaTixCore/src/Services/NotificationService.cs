/*
 * Holds the most recent notification and raises NotificationReceived when a non-null one is set,
 * so listeners can then read it with GetNotification.
 */
using System;
using AltaTix.Core.Interfaces.Services;
using AltaTix.Core.Models;

namespace AltaTix.Core.Services
{
    public class NotificationService : INotificationService
    {
        private BaseNotificationItem notification;

        public event EventHandler NotificationReceived;

        public BaseNotificationItem GetNotification() => notification;

        public void SetNotification(BaseNotificationItem model)
        {
            notification = model;
            // Setting null clears the stored item without raising the event.
            if (notification != null)
            {
                NotificationReceived?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
