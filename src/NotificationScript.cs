/*
 * On start, replaces the repeating local notification with id 1 by a new one carrying a randomly
 * chosen entry of Notifications.
 */
using UnityEngine;

public class NotificationScript : MonoBehaviour {

    public string[] Notifications;
    private void Start()
    {
        LocalNotification.CancelNotification(1);
        // The integer Random.Range excludes its upper bound, so every entry can be chosen; an
        // empty array throws here.
        LocalNotification.SendRepeatingNotification(1, 60 * 60, 24 * 60 * 60, Application.productName, Notifications[Random.Range(0, Notifications.Length)], new Color32(0xff, 0x44, 0x44, 255), true, true, true, "");
    }

    void RegisterForNotif()
    {
    }

    void ScheduleNotification()
    {
    }

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {

        }

        else { }
    }
}
