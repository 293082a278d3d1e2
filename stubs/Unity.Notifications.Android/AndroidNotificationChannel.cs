// Stands in for Unity.Notifications.Android.AndroidNotificationChannel: the channel that
// notifications are sent on.
namespace Unity.Notifications.Android
{
    public struct AndroidNotificationChannel
    {
        public string Id { get; set; }
    }
}
