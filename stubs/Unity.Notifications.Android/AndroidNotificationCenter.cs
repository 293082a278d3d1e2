// Stands in for the device's notifications (Unity.Notifications.Android.AndroidNotificationCenter):
// keeps what is scheduled, in the stand-in's own list "scheduled", and prints each change.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Unity.Notifications.Android
{
    public static class AndroidNotificationCenter
    {
        /// <summary>Stand-in only: the notifications scheduled and not cancelled.</summary>
        public static readonly List<AndroidNotification> scheduled = new List<AndroidNotification>();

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
            scheduled.Add(_notification);
            Console.WriteLine("[notification] scheduled \"" + _notification.Title + "\" \"" + _notification.Text + "\" at " + _notification.FireTime.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture));
            return ++lastId;
        }

        public static void CancelAllNotifications()
        {
            if (scheduled.Count > 0)
            {
                Console.WriteLine("[notification] cancelled " + scheduled.Count);
            }
            scheduled.Clear();
        }
    }
}
