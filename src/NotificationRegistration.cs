using System;
using UnityEngine;

/// <summary>
/// Local notifications. The on/off choice is the LocalNotificationsEnabled stat; there is no OS
/// here, so a scheduled notification is only kept and logged.
/// </summary>
public static class NotificationRegistration
{
    private static DateTime? adReadyTime;

    public static void EnableLocalNotifications()
    {
        StatsManager.SetStat(StatsManager.LOCAL_NOTIFICATIONS_ENABLED, 1);
        Debug.Log("Local notifications enabled");
    }

    /// <summary>
    /// Also drops a notification already scheduled.
    /// </summary>
    public static void DisableLocalNotifications()
    {
        StatsManager.SetStat(StatsManager.LOCAL_NOTIFICATIONS_ENABLED, 0);
        adReadyTime = null;
        Debug.Log("Local notifications disabled");
    }

    /// <summary>
    /// Replaces any earlier ad-ready notification; nothing is scheduled while notifications are off.
    /// </summary>
    public static void ScheduleAdReadyNotification(int hours)
    {
        if (StatsManager.GetStat(StatsManager.LOCAL_NOTIFICATIONS_ENABLED) != 1)
            return;
        adReadyTime = DateTime.Now.AddHours(hours);
        Debug.Log("Ad-ready notification scheduled for " + adReadyTime.Value);
    }
}
