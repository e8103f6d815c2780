/*
 * An achievements button that always shows the Android sprite at Start and opens the achievements
 * UI of the active Social platform when pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsIcon : MonoBehaviour 
{
	#region Properties
	public Image iconImage;
	public Sprite spriteAndroid;
	public Sprite spriteIOS;
	#endregion
	
	#region MonoBehaviours
	void Start() 
	{
       iconImage.sprite = spriteAndroid;	
    }
	
	public void OpenAchievements()
	{
		Social.ShowAchievementsUI();
	}
	#endregion
}
