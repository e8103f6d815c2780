using UnityEngine;

public class Events : MonoBehaviour {
}

/// <summary>
/// Base type for all game events; subclasses carry their data as read-only properties.
/// </summary>
public class GameEvent {
	
}

public class OnSpawnGiantCoinEvent : GameEvent {}
public class OnDropGiantCoinEvent : GameEvent {}

/// <summary>
/// Called when a pla ended from the prize parade end point
/// </summary>
public class OnExitGameMachineEvent : GameEvent {}

/// <summary>
/// Chang coins the current number of coins changes
/// </summary>
public class OnChangeCoinEvent : GameEvent {
	
	/// <summary>
	/// Set only in the constructor, so a listener cannot change the count it received.
	/// </summary>
	int coinCount;
	public int CoinCount { 
		get {
			return coinCount;
		} 
	}
	
	public OnChangeCoinEvent(int coinCount) {
		this.coinCount = coinCount;
	}
}

/// <summary>
/// On back button pressed 
/// </summary>
public class OnBackPressedEvent : GameEvent {}

public class OnLoadSceneStartEvent : GameEvent {}
public class OnLoadSceneFinishEvent : GameEvent {}

public class OnChangeSceneStartEvent : GameEvent {}
public class OnChangeSceneFinishEvent : GameEvent {}

/// <summary>
/// When a new application is installed and prev data exist, used for ask the user what he wants to do.
/// </summary>
public class OnNewDeviceProfileCreatedEvent : GameEvent {}

/// <summary>
/// This should be raise only when database has been correctly loaded from the sync server
/// </summary>
public class OnSyncManagerInitEvent : GameEvent {}
public class OnSyncManagerSyncEvent : GameEvent {}

/// <summary>
/// This event is fire when an item has been purchased ( not consumablee ), use item.key to be sure is the correct player.
/// </summary>
public class OnBuyItemEvent : GameEvent {

	/// <summary>
	/// Fixed at construction; listeners read it via ItemKey.
	/// </summary>
	string itemKey;
	public string ItemKey { 
		get {
			return itemKey;
		} 
	}

	public OnBuyItemEvent(string itemKey) {
		this.itemKey = itemKey;
	}
}
public class OnUpdatePiggyBankEvent : GameEvent {}
