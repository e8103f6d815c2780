using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the day of the daily reward cycle and its reward; confirming claims it.
/// </summary>
public class DailyRewardModal : BaseModal
{
	public Text dayText;
	public Text descriptionText;

	public override void Show()
	{
		base.Show();
		DailyRewardData dailyReward = Grid.dailyRewardManager.dailyListData.GetRewardDataForDay(Grid.dailyRewardManager.currentRewardDay);
		dayText.text = Grid.dailyRewardManager.currentRewardDay.ToString();
		descriptionText.text = dailyReward.description;
	}
}
