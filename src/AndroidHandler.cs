using UnityEngine;

public class AndroidHandler : MonoBehaviour 
{
	#region Private Fields
	
	/// <summary>
	/// Instance of <see cref="OnBackPressedEvent"/>, which broadcast onBackPressed event when the back button on phone is pressed.
	/// </summary>
	private OnBackPressedEvent _event;
	#endregion
	
	#region MonoBehaviour
	
	/// <summary>
	/// Unity's Start() method. Called once by Unity after the Awake() and constructor functions.
	/// </summary>
	void Start() 
	{ 
		// Created once and reused for every back press.
		_event = new OnBackPressedEvent();
	}
	
	/// <summary>
	/// Called by Unity once per frame.
	/// </summary>
	void Update() 
	{
		//Trigger for back button on phone
		if (Input.GetKeyUp(KeyCode.Escape)) 
		{
			// The Android back key arrives as KeyCode.Escape. Back goes to the listeners while a
			// modal, a non-root scene or the shop is open; on the root scene it backgrounds the
			// app, and it is ignored there while loading.
			if (Grid.modalManager.IsShowingModal() || !Grid.gameManager.IsRootScene || Grid.gameManager.IsShopLoaded)
			{
				//Broadcast onBackPressed event, Listeners in modal groups will close the modal accordingly.
				EventManager.Instance.TriggerEvent(_event);
			}
			else if (Grid.gameManager.IsRootScene && !Grid.gameManager.IsLoading) 
			{
				//Get the app to a "paused" state so it can resume properly on reopening
				AndroidJavaClass unity = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
				AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>( "currentActivity" );
				// moveTaskToBack(true) sends the activity to the background without finishing it.
				currentActivity.Call<bool>("moveTaskToBack", true);
			}
		}
	}
	#endregion
}
