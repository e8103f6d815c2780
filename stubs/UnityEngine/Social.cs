// Stand-in for Unity's social API over Google Play Games (a sign-in service, not rebuilt):
// authentication succeeds, progress reports and UI calls are recorded and printed.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement { string id { get; set; } double percentCompleted { get; set; } bool completed { get; } }
    public interface ILocalUser { bool authenticated { get; } void Authenticate(Action<bool> callback); }
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        public static ISocialPlatform Active = new GooglePlayGames.PlayGamesPlatform();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }
}

namespace GooglePlayGames
{
    using UnityEngine;
    using UnityEngine.SocialPlatforms;

    public class PlayGamesPlatform : ISocialPlatform
    {
        class Achievement : IAchievement { public string id { get; set; } public double percentCompleted { get; set; } public bool completed { get { return percentCompleted >= 100; } } }
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
        }

        /// <summary>The progress reported, by achievement id.</summary>
        public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        /// <summary>
        /// Casts Social.Active, so this throws once Active holds another platform, whereas the real
        /// plugin keeps a singleton of its own.
        /// </summary>
        public static PlayGamesPlatform Instance { get { return (PlayGamesPlatform)Social.Active; } }
        public static PlayGamesPlatform Activate() { return Instance; }
        public ILocalUser localUser { get; } = new LocalUser();

        public void ReportProgress(string achievementID, double percent, Action<bool> callback)
        {
            progress[achievementID] = percent;
            Console.WriteLine("achievement: " + achievementID + " " + percent);
            callback?.Invoke(true);
        }
        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            List<IAchievement> list = new List<IAchievement>();
            // Lists only the ids reported during this run, each with its last percent, while Play
            // Games returns every achievement defined for the game.
            foreach (var p in progress) list.Add(new Achievement { id = p.Key, percentCompleted = p.Value });
            callback?.Invoke(list.ToArray());
        }
        public void ShowAchievementsUI() { Console.WriteLine("achievements ui"); }
        public void ShowLeaderboardUI() { Console.WriteLine("leaderboard ui"); }
        public void ShowLeaderboardUI(string leaderboardId) { Console.WriteLine("leaderboard ui: " + leaderboardId); }
    }
}
