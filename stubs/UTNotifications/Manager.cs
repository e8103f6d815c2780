// Stand-in for the UTNotifications plug-in (the device's notification service, not rebuilt): it
// prints and records what is scheduled and cancelled.
using System;
using System.Collections.Generic;

namespace UTNotifications
{
    public class Manager
    {
        public static Manager Instance { get; } = new Manager();
        /// <summary>The notifications scheduled and not cancelled, by id.</summary>
        public readonly Dictionary<int, string> scheduled = new Dictionary<int, string>();
        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false) { return true; }
        public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id, IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1)
        {
            scheduled[id] = triggerDateTime.ToString("s") + " " + title + ": " + text;
            Console.WriteLine("notification scheduled: " + id + " at " + scheduled[id]);
        }
        public void CancelAllNotifications() { scheduled.Clear(); Console.WriteLine("notifications cancelled"); }
    }
}
