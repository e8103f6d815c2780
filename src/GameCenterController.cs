/*
 * A singleton that signs the local user in to the Social platform when it wakes and, on success,
 * requests the achievements that have been loaded.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Lanretor.Util;

public class GameCenterController : SingletonBehaviour<GameCenterController>
{
    #region MonoBehaviours
    
    protected override void SingleAwake ()
    {
        Initialize();
    }

    private void Initialize()
    {
        // Authentication is asynchronous; ProcessAuthentication receives the result later.
        Social.localUser.Authenticate(ProcessAuthentication);
    }
    
    void Start () 
    {
    }
    
    #endregion
    
    #region Private Methods

    void ProcessAuthentication (bool success) 
    {
        if (success) 
        {
            // Request loaded achievements, and register a callback for processing them
            Social.LoadAchievements (ProcessLoadedAchievements);
        }
    }
    
    void ProcessLoadedAchievements (IAchievement[] achievements) {
        if (achievements.Length == 0)
        {
           
        }
    }
    
    #endregion
}
