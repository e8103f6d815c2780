/*
 * Turns saved stat values into platform achievement reports. A countdown timer sets
 * One_Hour_Straight when it finishes; pausing the app pauses the timer, and resuming after more
 * than the grace period stops it first. The sync manager's init event updates the consecutive-days
 * stat. CheckStat evaluates every definition that tracks a key and reports completed ones through
 * Social.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using Lanretor;

public class AchievementReporter : MonoBehaviour 
{
	public AchievementList achievementData;
    List<AchievementData> achievementDataList;
    public CountdownTimer _oneHourTimer;
    private DateTime timeBeforePause;
    public int minutesGracePeriod;

    void Start() 
    {
        // The stat is set before CheckStat because ProcessAchievements reads the saved value; in
        // the reverse order it would evaluate the old value.
        _oneHourTimer.OnTimerFinish += () =>
        {
            AccountManager.Instance.SaveData.SetStat(StatConstants.One_Hour_Straight, 1);
            Grid.achievementReporter.CheckStat(StatConstants.One_Hour_Straight);
        };
        _oneHourTimer.StartTimer();

        achievementDataList = achievementData.GetAchievementList();
   }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            timeBeforePause = DateTime.Now;
            _oneHourTimer.PauseTimer();
        }
        else
        {
            // Elapsed minutes are truncated to whole minutes. With minutesGracePeriod 5, an
            // absence of 5.9 minutes gives 5, which is not over the limit, while 7 minutes stops
            // the timer before StartTimer runs.
            int minutes = (int)DateTime.Now.Subtract(timeBeforePause).TotalMinutes;
            if (minutes > minutesGracePeriod)
            {
                _oneHourTimer.StopTimer();
            }
                
            _oneHourTimer.StartTimer();
        }
    }

    private void OnApplicationQuit()
	{
		_oneHourTimer.StopTimer();
	}

    private void OnEnable()
    {
        EventManager.Instance.AddListener<OnSyncManagerInitEvent>(OnInitUserData);
    }

    private void OnDisable()
    {
        EventManager.Instance.RemoveListener<OnSyncManagerInitEvent>(OnInitUserData);
    }

    private void OnInitUserData(OnSyncManagerInitEvent aEvent)
    {
		CheckDaysPlayed();
    }
	
    private void CheckDaysPlayed()
    {
		DateTime lastPlayDate = AccountManager.Instance.SaveData.LastActiveSessionTime;
        // Dropping the time of day makes Days count from midnight of the last session. Last played
        // yesterday at 23:50 and now 00:10 gives 1 day 0:10, so Days is 1.
        DateTime lastPlayNoHourMin = new DateTime(lastPlayDate.Year, lastPlayDate.Month, lastPlayDate.Day);

        int days = DateTime.Now.Subtract(lastPlayNoHourMin).Days;

        int statDaysPlayed = AccountManager.Instance.SaveData.GetStat(StatConstants.Days_Played);
        // A zero stat is set to 1 and the method returns without an achievement check.
        if (statDaysPlayed == 0)
        {
            AccountManager.Instance.SaveData.SetStat(StatConstants.Days_Played, 1);
            return;
        }
            
        // Exactly one day later extends the streak, two or more days resets it to 1, and the same
        // day (0) leaves it unchanged.
        if (days == 1)
        {
			AccountManager.Instance.SaveData.IncrementStat(StatConstants.Days_Played, 1);
            Grid.achievementReporter.CheckStat(StatConstants.Days_Played);
        }
        else if (days > 1)
        {
            AccountManager.Instance.SaveData.SetStat(StatConstants.Days_Played, 1);
            Grid.achievementReporter.CheckStat(StatConstants.Days_Played);
        }

    }

    public void CheckStat(string achievementStatKey)
    {
        StartCoroutine(ProcessAchievements(achievementStatKey));
    }
    
    private IEnumerator ProcessAchievements(string achievementStatKey)
    {
        // Only definitions that track this key are evaluated. The body has no yield before its
        // end, so all of the work runs inside the StartCoroutine call.
        List<AchievementData> entryList = achievementDataList.FindAll(x => x.statTracked.Exists(y => y.key == achievementStatKey));
        
        foreach(AchievementData achievementEntry in entryList)
        {
            if(achievementEntry != null)
            {
                bool complete = true;
                foreach(StatData stats in achievementEntry.statTracked)
                {
                    int currentProgress = AccountManager.Instance.SaveData.GetStat(stats.key);
                    // With requireAllStats, the first stat short of its amount fails the entry.
                    // Otherwise the first stat that is met passes it, and if none is met the
                    // running AND leaves it false. Example: an any-of entry at 3/5 then 10/10 ends
                    // true at the second stat.
                    if(currentProgress < stats.amountRequired && achievementEntry.requireAllStats){
                        complete = false;
                        break;
                    }
                    else if(currentProgress >= stats.amountRequired && !achievementEntry.requireAllStats)
                    {
                        complete = true;
                        break;
                    }
                    complete = complete && (currentProgress >= stats.amountRequired);
                }
                // Only 100 reaches ReportProgress, because incomplete entries are never reported.
                float percent = System.Convert.ToInt32(complete) * 100f;
                
                if(complete)
                {
                    // Platforms other than iOS and Android report nothing.
                    if(Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        Social.ReportProgress(achievementEntry.appleId, percent, AchievementReported);
                    }
                    else if(Application.platform == RuntimePlatform.Android)
                    {
                        Social.ReportProgress(achievementEntry.googleId, percent, AchievementReported);
                    }
                }
            }
        }
        yield break;
    }

    public void AchievementReported(bool success) 
    {
        if (success) 
        {
        }
	}
}
