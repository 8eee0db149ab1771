// Stand-in for the device's local notifications (NotificationServices): schedules are logged and kept.
using System.Collections.Generic;
using UnityEngine;

namespace NotificationServices
{
    public static class NotificationManager
    {
        // The pending notifications as "id|title|message|delaySeconds"; a new one with the same id
        // replaces the old.
        public static List<string> Scheduled = new List<string>();

        public static void Schedule(int id, string title, string message, int delaySeconds)
        {
            Scheduled.RemoveAll(entry => entry.StartsWith(id + "|"));
            Scheduled.Add(id + "|" + title + "|" + message + "|" + delaySeconds);
            Debug.Log("Notification " + id + " in " + delaySeconds + " s: " + title + " - " + message);
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            Debug.Log("Notifications cancelled");
        }
    }
}
