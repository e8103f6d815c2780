/*
 * Asset holding the daily reward list, looked up by day number.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[CreateAssetMenu]
public class DailyRewardList : ScriptableObject
{
    public List<DailyRewardData> dailyList;
    /// <summary>
    /// Not used.
    /// </summary>
    private Hashtable rewardDefTable;
    
    /// <summary>
    /// Day 1 reads index 0; day 0 or a day past the list end throws an out-of-range error.
    /// </summary>
    public DailyRewardData GetRewardDataForDay (int day)
    {
        //Day starts at 1
        return dailyList[day-1];
    }   
}
