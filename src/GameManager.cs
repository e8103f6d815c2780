using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using PocketArcade;

/// <summary>
/// Loads the game's scenes: a machine by its key, the root menu scene, and the shop on top of the
/// current scene (its key always loads it that way). OnLoadSceneStartEvent and OnLoadSceneFinishEvent
/// frame each load. It starts the managers once the account is initialised, and brings the coins in
/// line after each sync. A session ends when the
/// game is paused or quits: the managers' state and the session's time are saved.
/// </summary>
public class GameManager : MonoBehaviour
{
	public const string ROOT_SCENE = "_MainMenu";

	[System.Serializable]
	public class GameScene
	{
		public string key;
		public GameMachine gameMachine;
	}

	public List<GameScene> gameScenes = new List<GameScene>();

	public GameScene LoadedGameScene { get; private set; } = new GameScene();
	public bool IsLoading { get; private set; }
	public bool IsShopLoaded { get; private set; }

	public bool IsRootScene
	{
		get { return SceneManager.GetActiveScene().name == ROOT_SCENE; }
	}

	public void LoadScene(string key)
	{
		if (key == PAConstants.KEY_SHOP_SCENE)
		{
			LoadShop();
			return;
		}
		GameScene scene = gameScenes.Find(x => x.key == key);
		if (scene != null)
		{
			LoadedGameScene = scene;
		}
		StartCoroutine(Load(key));
	}

	public void LoadMenu()
	{
		StartCoroutine(Load(ROOT_SCENE));
	}

	public void LoadShop()
	{
		if (IsShopLoaded)
		{
			return;
		}
		IsShopLoaded = true;
		SceneManager.LoadScene(PAConstants.KEY_SHOP_SCENE, LoadSceneMode.Additive);
	}

	public void UnloadShop()
	{
		if (!IsShopLoaded)
		{
			return;
		}
		IsShopLoaded = false;
		SceneManager.UnloadScene(PAConstants.KEY_SHOP_SCENE);
	}

	void OnEnable()
	{
		EventManager.Instance.AddListener<OnSyncManagerInitEvent>(OnSyncManagerInit);
		EventManager.Instance.AddListener<OnSyncManagerSyncEvent>(OnSyncManagerSync);
	}

	void OnDisable()
	{
		EventManager.Instance.RemoveListener<OnSyncManagerInitEvent>(OnSyncManagerInit);
		EventManager.Instance.RemoveListener<OnSyncManagerSyncEvent>(OnSyncManagerSync);
	}

	void OnSyncManagerSync(OnSyncManagerSyncEvent e)
	{
		Grid.coinManager.Sync();
	}

	void OnSyncManagerInit(OnSyncManagerInitEvent e)
	{
		foreach (BaseManager manager in GetComponents<BaseManager>())
		{
			manager.Initialize();
		}
		foreach (MembershipManager membership in FindObjectsOfType<MembershipManager>())
		{
			membership.Initialize();
		}
		if (IsRootScene)
		{
			Grid.rewardsManager.CheckUnclaimedRewards();
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			EndSession();
		}
	}

	void OnApplicationQuit()
	{
		EndSession();
	}

	void EndSession()
	{
		AccountManager account = AccountManager.Instance;
		if (account.SaveData == null)
		{
			return;
		}
		foreach (BaseManager manager in GetComponents<BaseManager>())
		{
			manager.SaveData();
		}
		account.SaveData.LastActiveSessionTime = DateTime.Now;
		account.QuietSave();
	}

	IEnumerator Load(string sceneName)
	{
		IsLoading = true;
		IsShopLoaded = false;
		EventManager.Instance.TriggerEvent(new OnLoadSceneStartEvent());
		yield return null;
		SceneManager.LoadScene(sceneName);
		IsLoading = false;
		EventManager.Instance.TriggerEvent(new OnLoadSceneFinishEvent());
	}
}
