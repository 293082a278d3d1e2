// Stands in for the device's notifications (Unity.Notifications.Android.AndroidNotificationCenter):
// prints each notification scheduled and, when there are any, their cancelling.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Unity.Notifications.Android
{
    public static class AndroidNotificationCenter
    {
        // Scheduled and not cancelled.
        static int scheduled;

        static readonly Dictionary<string, AndroidNotificationChannel> channels = new Dictionary<string, AndroidNotificationChannel>();
        static int lastId;

        public static void RegisterNotificationChannel(AndroidNotificationChannel _channel)
        {
            channels[_channel.Id] = _channel;
        }

        public static int SendNotification(AndroidNotification _notification, string _channelId)
        {
            if (!channels.ContainsKey(_channelId))
            {
                throw new InvalidOperationException("Notification channel " + _channelId + " is not registered");
            }
            // Nothing is posted at FireTime here: the notification is only counted and printed,
            // where the package schedules it on the device.
            scheduled++;
            Console.WriteLine("[notification] scheduled \"" + _notification.Title + "\" \"" + _notification.Text + "\" at " + _notification.FireTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture));
            return ++lastId;
        }

        public static void CancelAllNotifications()
        {
            if (scheduled > 0)
            {
                Console.WriteLine("[notification] cancelled " + scheduled);
            }
            scheduled = 0;
        }
    }
}
