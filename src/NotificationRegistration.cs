using System;
using UnityEngine;

/// <summary>
/// Local notifications. The on/off choice is the LocalNotificationsEnabled stat; there is no OS
/// here, so a scheduled notification is only logged.
/// </summary>
public static class NotificationRegistration
{
    public static void EnableLocalNotifications()
    {
        StatsManager.SetStat(StatsManager.LOCAL_NOTIFICATIONS_ENABLED, 1);
        Debug.Log("Local notifications enabled");
    }

    public static void DisableLocalNotifications()
    {
        StatsManager.SetStat(StatsManager.LOCAL_NOTIFICATIONS_ENABLED, 0);
        Debug.Log("Local notifications disabled");
    }

    /// <summary>
    /// Replaces any earlier ad-ready notification; nothing is scheduled while notifications are off.
    /// </summary>
    public static void ScheduleAdReadyNotification(int hours)
    {
        if (StatsManager.GetStat(StatsManager.LOCAL_NOTIFICATIONS_ENABLED) != 1)
            return;
        Debug.Log("Ad-ready notification scheduled for " + DateTime.Now.AddHours(hours));
    }
}
