/*
 * Schedules local reminder notifications for coins and daily rewards through the UTNotifications
 * manager. Start caches and initializes the manager. When the app is paused or quits,
 * ScheduleNotifications builds each notification with GetNotification, which fills its title,
 * message and date from per-type lookups. ScheduleNotification then passes on only the
 * notifications that have a date. Resuming cancels everything still pending, so reminders are
 * rebuilt from the current state on every pause.
 */
using UnityEngine;
using System;

public class LocalNotificationManager : MonoBehaviour
{
    public enum NotificationType
    {
        CoinsFull,
        DailyReward,
        DailyReward24h,
        DailyReward48h,
        DailyReward1wk,
        MembershipExpired,
    }

    /// <summary>
    /// Plain holder for one notification; a null notificationDate means this type has nothing to
    /// schedule right now.
    /// </summary>
    public class LocalNotification
    {
        public NotificationType notificationType;
        public string title;
        public string message;
        public DateTime? notificationDate;
    }

    private UTNotifications.Manager notificationsManager;

    public void Start()
    {
        notificationsManager = UTNotifications.Manager.Instance;
        notificationsManager.Initialize(false, 0, false);
    }

    /// <summary>
    /// Pausing schedules reminders from the current coin and reward state, and resuming cancels
    /// them all. That way none stay pending while the player is in the game, and the next pause
    /// schedules a fresh set.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            ScheduleNotifications();
        }
        else
        {
            ClearNotifications();
        }
    }

    private void OnApplicationQuit()
    {
        ScheduleNotifications();
    }

    private void ClearNotifications()
    {
        if (notificationsManager != null)
        {
            notificationsManager.CancelAllNotifications();
        }
    }

    private void ScheduleNotifications()
    {
        // Nothing is scheduled until the account is initialized, because the daily reward date is
        // read from its save data.
        if (!AccountManager.Instance.IsInitialized)
        {
            return;
        }

        // MembershipExpired is not requested here; it would be skipped anyway, because its date is
        // always null.
        ScheduleNotification(NotificationType.CoinsFull);
        
        ScheduleNotification(NotificationType.DailyReward);
        ScheduleNotification(NotificationType.DailyReward24h);
        ScheduleNotification(NotificationType.DailyReward48h);
        ScheduleNotification(NotificationType.DailyReward1wk);
    }

    private LocalNotification GetNotification(NotificationType notificationType)
    {
        LocalNotification notification = new LocalNotification();
        notification.notificationType = notificationType;
        notification.title = GetNotificationTitle(notificationType);
        notification.message = GetNotificationMessage(notificationType);
        notification.notificationDate = GetNotificationDate(notificationType);

        return notification;
    }

    private DateTime? GetNotificationDate(NotificationType notificationType)
    {
        DateTime? date = null;

        switch (notificationType)
        {
            case NotificationType.CoinsFull:
                // Seconds until the coin chest fills are the missing coins times the seconds per
                // coin, minus the coin timer's Timer value. For example, limit 10, 7 coins,
                // countdownTime 300 and Timer 120 give 3 * 300 - 120 = 780 seconds from now. A
                // full chest leaves the date null, so nothing is scheduled.
                int amountToFull = Grid.coinManager.coinLimit - Grid.coinManager.Coins;

                if (amountToFull > 0)
                {
                    float timePerCoin = Grid.coinManager.coinTimer.countdownTime;
                    float timeLeftToFull = (float)amountToFull * timePerCoin - Grid.coinManager.coinTimer.Timer;

                    date = DateTime.Now.AddSeconds(timeLeftToFull);
                }
                break;
            case NotificationType.DailyReward:
                // This reminder is set only once the daily reward has been started, one day after
                // the saved claim date.
                if (Grid.dailyRewardManager.HasStartedDailyReward())
                {
                    date = AccountManager.Instance.SaveData.DailyRewardClaimDate.AddDays(1);
                }
                break;
            // The three follow-up reminders are fixed offsets from the moment of scheduling, so
            // each pause pushes them forward again.
            case NotificationType.DailyReward24h:
                date = DateTime.Now.AddDays(1);
                break;
            case NotificationType.DailyReward48h:
                date = DateTime.Now.AddDays(2);
                break;
            case NotificationType.DailyReward1wk:
                date = DateTime.Now.AddDays(7);
                break;
            case NotificationType.MembershipExpired:
                break;
            default:
                break;
        }

        return date;
    }

    private string GetNotificationTitle(NotificationType notificationType)
    {
        string title = "Pocket Arcade";

        return title;
    }

    private string GetNotificationMessage(NotificationType notificationType)
    {
        string message = string.Empty;
        
        switch (notificationType)
        {
            case NotificationType.CoinsFull:
                message = "Your coin chest is full. Come back and play now!";
                break;
            case NotificationType.DailyReward:
                message = "You have an unclaimed reward. Check it out!";
                break;
            case NotificationType.DailyReward24h:
                message = "Grab your Pocket Arcade daily rewards today!";
                break;
            case NotificationType.DailyReward48h:
                message = "Grab your Pocket Arcade daily rewards today!";
                break;
            case NotificationType.DailyReward1wk:
                message = "Grab your Pocket Arcade daily rewards today!";
                break;
            case NotificationType.MembershipExpired:
                break;
            default:
                break;
        }

        return message;
    }
    /// <summary>
    /// The enum's integer value is passed as the notification id, so each type gets its own id;
    /// types without a date are skipped.
    /// </summary>
    private void ScheduleNotification(NotificationType notificationType)
    {
        LocalNotification notification = GetNotification(notificationType);
        if (notification.notificationDate != null)
        {
            notificationsManager.ScheduleNotification(notification.notificationDate.Value, notification.title, notification.message, (int)notification.notificationType, null, null, -1);
        }
    }
}
