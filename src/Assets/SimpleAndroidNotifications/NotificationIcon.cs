/*
 * Lists notification icon choices, Bell through GLife, with implicit values zero to six.
 */
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell,
        Clock,
        Event,
        Heart,
        Message,
        Star,
        GLife
    }
}
