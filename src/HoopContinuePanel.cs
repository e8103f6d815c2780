/*
 * Game-over continue panel. When enabled, it registers itself with the continue handler and logs
 * an analytics event saying the watch-ad button was shown. UpdateInfo fills in the saved best
 * score and the current round, and OnWatchAd logs that the player chose the ad.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HoopContinuePanel : MonoBehaviour, IContinuePanel{

    public ContinueHandler continueHandler;
    public Text highScoreText;
    public Text levelText;
    public HoopGameManager gameManager;



    void OnEnable()
    {  
        continueHandler.ContPanelDelegate = this;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("context", "hoop_hero_game_over");
        UnityEngine.Analytics.Analytics.CustomEvent("event_show_watch_ad_button", parameters);
    }

    public void UpdateInfo()
    {
        // The best score comes from the saved stat, not from the current session.
        int highscore = Grid.account.SaveData.GetStat("HH_Max_Score");
        highScoreText.text = highscore.ToString();
        levelText.text = Grid.languageController.GetText("round") + " " + gameManager.level;
    }

    public void OnWatchAd ()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("context", "hoop_hero_game_over");
        UnityEngine.Analytics.Analytics.CustomEvent("event_player_watch_ad", parameters);
    }
}
