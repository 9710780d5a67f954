// Stand-in for the LocalNotification plug-in: prints what is scheduled and cancelled.
using UnityEngine;

public static class LocalNotification
{
    public static void CancelNotification(int id) { Debug.Log("Notification " + id + " cancelled"); }

    public static void SendRepeatingNotification(int id, long delay, long timeout, string title, string message, Color32 bgColor,
        bool sound, bool vibrate, bool lights, string bigIcon)
    {
        Debug.Log("Notification " + id + " every " + timeout + " s from " + delay + " s: " + title + ": " + message);
    }
}
