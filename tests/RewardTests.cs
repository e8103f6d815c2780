/*
 * Covers coins, powerups, welcome and daily rewards, membership, the rating prompt, achievements,
 * notifications and cheats through Session. StartReturningPlayer edits a saved profile and
 * restarts, so each reward is decided at start-up from the edited dates and counters. The other
 * tests act directly through Grid managers and button clicks, then read Session.Data.
 */
using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class RewardTests
{
    const string Modals = "Managers/Modals/";

    /// <summary>A returning player: the welcome reward claimed, a session ended yesterday.</summary>
    static void StartReturningPlayer(Action<PlayerData> setUp)
    {
        // A session and a daily claim both yesterday make today the next daily day. setUp may
        // override any field, and the save gets time to settle before the restart loads it.
        Session.StartNew();
        Session.Data.LastActiveSessionTime = DateTime.Now.AddDays(-1);
        Session.Data.DailyRewardClaimDate = DateTime.Now.AddDays(-1);
        setUp(Session.Data);
        AccountManager.Instance.Save();
        Player.Wait(0.2f);
        Session.Restart();
    }

    [Fact]
    public void SpendingAndEarningChangeTheCoinsAndThePanelAndTheTimerRefillsUnderTheLimit()
    {
        Session.StartNew();
        // Starts with 10 coins and a one-second restock: spending 3 shows 7 at once, and 1.1
        // seconds later one coin is refilled, giving 8. At 108 coins the timer must stop.
        Grid.coinManager.SetCoin(10);
        Grid.coinManager.coinTimer.countdownTime = 1f;
        Grid.coinManager.UseCoin(3);
        Assert.Contains("Menu/CoinPanel/Coins: 7", Session.Run("show"));

        Session.Run("wait 1.1");
        Assert.Equal(8, Session.Data.Coins);
        Grid.coinManager.AddCoin(100);
        Assert.Contains("Menu/CoinPanel/Coins: 108", Session.Run("show"));
        Assert.False(Grid.coinManager.coinTimer.IsRunning);
    }

    [Fact]
    public void CoinsEarnedWhileAwayAreAddedOnTheNextStart()
    {
        StartReturningPlayer(data =>
        {
            // With the restock timer at 0 and 610 seconds since the last session, the next start
            // must credit 2 coins for the time away.
            data.Coins = 10;
            data.CoinRestockTimer = 0;
            data.LastActiveSessionTime = DateTime.Now.AddSeconds(-610);
        });
        Assert.Equal(12, Session.Data.Coins);
    }

    /// <summary>
    /// Minimal concrete powerup that runs the base Initialize from Awake.
    /// </summary>
    class TimedPowerup : BasePowerup
    {
        void Awake() { Initialize(); }
    }

    [Fact]
    public void PowerupsAreCountedAndSavedAndATimedOneEndsAfterItsDuration()
    {
        Session.StartNew();
        // 3 added and 1 used; pausing saves, and the restart must load 2.
        Grid.powerupManager.AddPowerup(PowerupType.UC_Magnet, 3);
        Grid.powerupManager.UsePowerup(PowerupType.UC_Magnet, 1);
        Session.Run("pause");
        Session.Restart();
        Assert.Equal(2, Grid.powerupManager.GetCount(PowerupType.UC_Magnet));

        GameObject g = new GameObject("Powerup");
        // The object is inactive while the component is added, so Awake (and Initialize) runs only
        // on SetActive(true), after duration and powerupTimer are set.
        g.SetActive(false);
        TimedPowerup powerup = g.AddComponent<TimedPowerup>();
        powerup.duration = 1f;
        powerup.powerupTimer = g.AddComponent<CountdownTimer>();
        g.SetActive(true);
        int used = 0, ended = 0;
        powerup.OnUsePowerupEvent += () => used++;
        powerup.OnEndPowerupDurationEvent += () => ended++;
        // With a 1-second duration, the use event fires at once; the end event has not fired by
        // 0.5 seconds but has by 1.2.
        powerup.Use(1);
        Session.Run("wait 0.5");
        Assert.Equal((1, 0), (used, ended));
        Session.Run("wait 0.7");
        Assert.Equal(1, ended);
    }

    [Fact]
    public void ANewPlayerIsWelcomedWithCoinsOnce()
    {
        // StartNew(false) leaves the welcome modal up. Confirming gives 150 coins, and after quit
        // and restart the modal is not offered again.
        Session.StartNew(false);
        Assert.Contains("modal: InitialRewardModal", Session.Run("show"));
        Session.Run("click " + Modals + "InitialReward/InitialRewardModal/ConfirmButton", "wait 3");
        Assert.Equal(150, Session.Data.Coins);
        Assert.Contains("modal: none", Session.Run("show"));

        Session.Run("quit");
        Session.Restart();
        Assert.DoesNotContain("InitialRewardModal", Session.Run("show"));
        Assert.Equal(150, Session.Data.Coins);
    }

    [Fact]
    public void TheDailyRewardShowsTheNextDayAndClaimingAwardsAndRecordsIt()
    {
        // Six dailies earned plus yesterday's claim make this day 7, a Bronze Chest worth 100
        // coins.
        StartReturningPlayer(data => data.DailiesEarned = 6);
        string shown = Session.Run("show");
        Assert.Contains("modal: DailyRewardModal", shown);
        Assert.Contains("DailyRewardModal/Day: 7", shown);
        Assert.Contains("DailyRewardModal/Description: Bronze Chest", shown);
        int coins = Session.Data.Coins;

        Session.Run("click " + Modals + "DailyReward/DailyRewardModal/ClaimButton", "wait 0.5");
        Assert.Contains("modal: RewardModal", Session.Run("show"));
        // Confirm is clicked while any modal shows, at most five times, and afterwards none may
        // remain.
        for (int i = 0; i < 5 && Grid.modalManager.IsShowingModal(); i++)
            Session.Run("click " + Modals + "DailyReward/RewardModal/ConfirmButton", "wait 3");
        Assert.False(Grid.modalManager.IsShowingModal());
        Assert.Equal(coins + 100, Session.Data.Coins);
        Assert.Equal(7, Session.Data.DailiesEarned);
        Assert.Equal(DateTime.Today, Session.Data.DailyRewardClaimDate.Date);

        // Reopened from Settings on the same day, claiming only closes the modal and changes
        // neither coins nor the day count.
        Session.Run("click Menu/SettingsButton", "wait 0.5", "click " + Modals + "Settings/SettingsModal/DailyRewardButton", "wait 1");
        Assert.Contains("modal: DailyRewardModal", Session.Run("show"));
        Session.Run("click " + Modals + "DailyReward/DailyRewardModal/ClaimButton", "wait 1");
        Assert.False(Grid.modalManager.IsShowingModal());
        Assert.Equal(coins + 100, Session.Data.Coins);
        Assert.Equal(7, Session.Data.DailiesEarned);
    }

    [Fact]
    public void AGapOfTwoDaysRestartsTheDailyCycle()
    {
        StartReturningPlayer(data =>
        {
            data.DailiesEarned = 6;
            // A last claim two days ago breaks the streak, so the display shows day 1 instead of
            // day 7.
            data.DailyRewardClaimDate = DateTime.Now.AddDays(-2);
        });
        Assert.Contains("DailyRewardModal/Day: 1", Session.Run("show"));
    }

    /// <summary>
    /// A Bronze membership begun daysSinceStart ago and last rewarded two days ago. Today's daily
    /// is marked claimed so its modal stays away.
    /// </summary>
    static void StartMember(int daysSinceStart)
    {
        StartReturningPlayer(data =>
        {
            data.MembershipType = (int)MembershipType.Bronze;
            data.MembershipStartDate = DateTime.Now.AddDays(-daysSinceStart);
            data.MembershipRewardClaimDate = DateTime.Now.AddDays(-2);
            data.DailyRewardClaimDate = DateTime.Now;
        });
    }

    [Fact]
    public void AnActiveMembershipAwardsEachUnclaimedDayOnResume()
    {
        StartMember(5);
        int coins = Session.Data.Coins;
        // Resume must award 150 coins per unrewarded day (two here) and record today; a second
        // resume adds nothing.
        Session.Run("resume");
        Assert.Equal(coins + 2 * 150, Session.Data.Coins);
        Assert.Equal(DateTime.Today, Session.Data.MembershipRewardClaimDate.Date);

        Session.Run("resume");
        Assert.Equal(coins + 2 * 150, Session.Data.Coins);
    }

    [Fact]
    public void AnExpiredMembershipGivesNothing()
    {
        // After 40 days the membership has lapsed: resume awards nothing and resets the type to
        // None.
        StartMember(40);
        int coins = Session.Data.Coins;
        Session.Run("resume");
        Assert.Equal(coins, Session.Data.Coins);
        Assert.Equal((int)MembershipType.None, Session.Data.MembershipType);
    }

    [Fact]
    public void TheFifthBootAsksForAReviewAndRatingIsRemembered()
    {
        // Boot count 4 with today's daily already claimed: this restart is the fifth boot and must
        // show ReviewModal.
        StartReturningPlayer(data => { data.BootCount = 4; data.DailyRewardClaimDate = DateTime.Now; });
        Assert.Contains("modal: ReviewModal", Session.Run("show"));

        // Yes leads to ReviewRequestModal, whose Rate button opens the store page; closing it
        // records the app version in ReviewedVersion.
        string printed = Session.Run("click " + Modals + "Review/ReviewModal/YesButton", "wait 0.5", "click " + Modals + "Review/ReviewRequestModal/RateButton");
        Assert.Contains("open url: market://details?id=", printed);
        Session.Run("click " + Modals + "Review/ReviewRequestModal/CloseButton", "wait 0.5");
        Assert.Equal(Application.version, Session.Data.ReviewedVersion);
        Assert.Contains("modal: ReviewModal", Session.Run("show"));
    }

    [Fact]
    public void DecliningTheReviewShowsTheFeedbackModal()
    {
        StartReturningPlayer(data => { data.BootCount = 4; data.DailyRewardClaimDate = DateTime.Now; });
        // No must open FeedbackRequestModal on top of ReviewModal.
        Assert.Contains("modal: ReviewModal, FeedbackRequestModal", Session.Run("click " + Modals + "Review/ReviewModal/NoButton", "wait 0.5", "show"));
    }

    [Fact]
    public void AStatReachingItsAmountReportsTheAchievementAndTheButtonOpensTheUI()
    {
        Session.StartNew();
        PlayGamesPlatform platform = PlayGamesPlatform.Instance;
        // Progress is cleared first because PlayGamesPlatform.Instance keeps it across tests.
        platform.progress.Clear();
        Session.Data.IncrementStat(StatConstants.UC_Play, 1);
        // One play reaches UC_Play's amount and is reported as 100. Ten coins earned stays below
        // Coins_Earned's amount, so nothing is reported for it.
        Grid.achievementReporter.CheckStat(StatConstants.UC_Play);
        Assert.Equal(100, platform.progress["gpg.uc_play"]);

        Session.Data.IncrementStat(StatConstants.Coins_Earned, 10);
        Grid.achievementReporter.CheckStat(StatConstants.Coins_Earned);
        Assert.False(platform.progress.ContainsKey("gpg.coins_earned"));
        Assert.Contains("achievements ui", Session.Run("click Menu/AchievementsButton"));
    }

    [Fact]
    public void PausingSchedulesTheNotificationsAndResumingCancelsThem()
    {
        Session.StartNew();
        Session.Run("pause");
        // Pausing schedules the 24-hour daily reward notification keyed by its enum value;
        // resuming must cancel every scheduled one.
        Assert.Contains((int)LocalNotificationManager.NotificationType.DailyReward24h, UTNotifications.Manager.Instance.scheduled.Keys);
        Assert.Contains("notifications cancelled", Session.Run("resume"));
        Assert.Empty(UTNotifications.Manager.Instance.scheduled);
    }

    [Fact]
    public void InADevelopmentBuildTheCheatsAddTheTypedCoinsAndUnlockEveryPrize()
    {
        const string Panel = Modals + "Settings/SettingsModal/CheatPanel/";
        Session.StartNew();
        Session.Run("click Menu/SettingsButton", "wait 0.5", "click " + Modals + "Settings/SettingsModal/CheatButton");
        // Without a debug build the cheat panel stays inactive, so typing into it fails.
        Assert.Contains("no active object", Session.Run("type " + Panel + "CoinAmount 250"));

        // The flag is set before the second CheatButton click, after which the panel works. Of
        // 250, "abc" and an empty entry, only 250 may be added.
        Environment.SetEnvironmentVariable("ARCADE_DEBUG_BUILD", "1");
        int coins = Session.Data.Coins;
        Session.Run("click " + Modals + "Settings/SettingsModal/CheatButton", "type " + Panel + "CoinAmount 250", "click " + Panel + "AddCoinsButton",
            "type " + Panel + "CoinAmount abc", "click " + Panel + "AddCoinsButton", "type " + Panel + "CoinAmount", "click " + Panel + "AddCoinsButton");
        Assert.Equal(coins + 250, Session.Data.Coins);

        // Unlocking must leave all 16 prizes collected.
        Session.Run("click " + Panel + "UnlockAllPrizesButton");
        Assert.Equal(16, Session.Data.CollectedPrizes.Count);
    }
}
