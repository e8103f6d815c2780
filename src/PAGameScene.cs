/*
 * Base for game machine scenes. It times play across pauses and exits, reports machine use to
 * Unity Analytics, and saves collected machine data. Awake starts the clock and records the last
 * machine played. A pause banks the elapsed time and saves, and a resume restarts the clock.
 * Quitting and returning to the menu both record the time, send the event and save. Subclasses
 * supply items and coin and prize figures through virtual hooks whose defaults are null or 0.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Analytics;

public abstract class PAGameScene : MonoBehaviour {
	// Data for SaveData to update
	TimeSpan totalTimePlayed;
	/// <summary>
	/// This is the start of the stretch being timed. It moves to now on init, on resume and after
	/// each recording.
	/// </summary>
	DateTime startTime;

	//Data Collector prefab
	public MachineDataCollector dataCollector;

	/// <summary>
	/// Subclasses override this to hand their items to the data collector; the base returns null.
	/// </summary>
	protected virtual List<BaseItem> GetMachineItems() {
		return null;
	}

	protected virtual void CollectData() {
		if(dataCollector != null) {
			dataCollector.CollectData(GetMachineItems());
		}
	}

	protected virtual void OnEnable(){
		EventManager.Instance.AddListener<OnBackPressedEvent>(OnBackPressed);
	}

	protected virtual void OnDisable(){
		EventManager.Instance.RemoveListener<OnBackPressedEvent>(OnBackPressed);
	}

	protected virtual void Awake(){
		InitGameScene();
	}

	protected virtual void InitGameScene() {
        startTime = DateTime.Now;

        if (AccountManager.Instance.IsInitialized) {
            // The machine enum is stored as an int, and only once the account is initialised.
            AccountManager.Instance.SaveData.LastGamePlayed = (int)Grid.gameManager.LoadedGameScene.gameMachine;
        }
    }

	void OnApplicationPause(bool pause){
		// The start time moves to now on resume, so time spent paused is never added to the total.
		if(pause){
			RecordTime();
			SaveData();
		}else{
			ResetTime();
		}
	}

	void OnApplicationQuit(){		
		RecordTime();
		SendMachineEvent();
		SaveData();
	}

	void ResetTime() {
		startTime = DateTime.Now;
	}

	void RecordTime() {
        TimeSpan elapsedTime = DateTime.Now.Subtract(startTime);
        // The total grows only here: on pause, on quit and on leaving the machine. The start moves
        // up, so no stretch is counted twice.
        totalTimePlayed += elapsedTime;
        ResetTime();
    }

	protected void OnBackPressed(OnBackPressedEvent aEvent) {
		// Back leaves for the menu only when no modal is open and the shop isn't loaded, since the
		// shop handles back itself.
		if(!Grid.modalManager.IsShowingModal() && !Grid.gameManager.IsShopLoaded){
			BackToMenu();
		}
	}

	public void LoadShop() {
		Grid.gameManager.LoadShop();
		OnLoadShop();
	}

	protected virtual void OnLoadShop(){
		// This is a hook so subclasses can halt play while the shop is open; the base does
		// nothing.
		PauseGame();
	}

	protected virtual void PauseGame(){

	}

	public void BackToMenu(){
		// Gravity is reset to -9.81 on y so that a change made by the machine does not carry into
		// the menu.
		Physics.gravity = new Vector3(0f, -9.81f, 0f);

		// Time is recorded before the event is sent, so the reported total includes the current
		// stretch.
		RecordTime();
		SendMachineEvent();
		SaveData();
		Grid.gameManager.LoadMenu();

		EventManager.Instance.TriggerEvent(new OnExitGameMachineEvent());
	}

	void SaveData(){
		// Machine data is collected just before the save, so the save holds the latest values.
		CollectData();
		AccountManager.Instance.QuietSave();
	}

	void SendMachineEvent(){
		Dictionary<string, object> details = new Dictionary<string, object>();

		details.Add("name", Grid.gameManager.LoadedGameScene.gameMachine.ToString());
		// This is added as a TimeSpan object, not as a number of seconds.
		details.Add("total_time_played", totalTimePlayed);
		details.Add("coins_earned", GetCoinsEarned());
		details.Add("coins_spent", GetCoinsSpent());
		details.Add("prizes_collected", GetPrizesCollected());

		Analytics.CustomEvent("event_machine_use", details);
	}

	protected virtual int GetCoinsEarned() {
        return 0;
    }

    protected virtual int GetCoinsSpent() {
        return 0;
    }

    protected virtual int GetPrizesCollected() {
        return 0;
    }
}
