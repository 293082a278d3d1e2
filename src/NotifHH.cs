using System;
using Unity.Notifications.Android;

/// <summary>
/// The daily reminder and the day counter.
/// </summary>
public static class NotifHH
{
    const string channelId = "reminders";

    /// <summary>
    /// Whole days since 1970-01-01 of today's local date.
    /// </summary>
    public static long NowDays()
    {
        return (long)(DateTime.Now.Date - new DateTime(1970, 1, 1)).TotalDays;
    }

    /// <summary>
    /// Cancels the reminders and, while notifications are on, schedules one for a day later in the
    /// current language.
    /// </summary>
    public static void CheckNotif()
    {
        AndroidNotificationCenter.CancelAllNotifications();
        if (!Options.notifs.content)
        {
            return;
        }

        AndroidNotificationChannel channel = new AndroidNotificationChannel();
        channel.Id = channelId;
        AndroidNotificationCenter.RegisterNotificationChannel(channel);

        AndroidNotification notification = new AndroidNotification();
        notification.Title = Localization.GetText("notif", 1);
        notification.Text = Localization.GetText("notif", 2);
        notification.FireTime = DateTime.Now.AddDays(1);
        AndroidNotificationCenter.SendNotification(notification, channelId);
    }
}
