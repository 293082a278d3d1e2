// Stands in for Unity.Notifications.Android.AndroidNotification: a notification to show at
// FireTime.
using System;

namespace Unity.Notifications.Android
{
    public struct AndroidNotification
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTime FireTime { get; set; }
    }
}
