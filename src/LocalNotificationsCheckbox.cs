/*
 * Shows the LocalNotificationsEnabled stat in a toggle when enabled, and on click turns local
 * notifications on or off to match the toggle.
 */
using UnityEngine;

public class LocalNotificationsCheckbox : MonoBehaviour
{
    public UIToggle toggle;

    void OnEnable()
    {
        // Any stat value other than 1 shows the box unchecked.
        if (StatsManager.GetStat("LocalNotificationsEnabled") == 1)
        {
            toggle.value = true;
        }
        else
        {
            toggle.value = false;
        }
    }

    void OnClick()
    {
        if (toggle.value)
        {
            NotificationRegistration.EnableLocalNotifications();
        }
        else
        {
            NotificationRegistration.DisableLocalNotifications();
        }
    }
}
