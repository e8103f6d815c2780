/*
 * An asset that holds the achievement definitions, which AchievementReporter reads once in Start
 * to match stat keys.
 */
using UnityEngine;
using System.Collections.Generic;
using Lanretor.Util;

[CreateAssetMenu]
public class AchievementList : ScriptableJSONObject 
{
    public List<AchievementData> achievementList;
    
    public List<AchievementData> GetAchievementList()
    {
        return achievementList;
    }
}
