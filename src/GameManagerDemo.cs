/*
 * Demo behaviour that connects the Lanretor singletons at startup and offers button-style methods
 * that each start one service call and then print or display its result. Awake caches the
 * managers, makes the PlayFab manager the purchase validator and registers this object with the
 * sync manager, so Save, ModifyData and conflict handling all use the same save slot. Most fetches
 * pass a success callback and null as the second callback. Their results arrive later in callbacks
 * that fill the UI images or write to the log.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Lanretor.Data;
using Lanretor.PlayFab;
using Lanretor.Monetization;
using Lanretor.Social;
using Lanretor.Util;
using PlayFab.ClientModels;
using UnityEngine.UI;

public class GameManagerDemo : BaseBehaviour, IPlayFabSyncDelegate, IPlayFabGiftDelegate
{
	private PlayFabManager _playFabManager;
	private PurchaseManager _purchaseManager;
	private FacebookManager _facebookManager;
	private DataManager _dataManager;
	private PlayFabSyncManager _syncManager;
	
	public PlayFabMoreGamesManager moreGamesManager;
	public PlayFabAdManager adManager;
	
	public Image profilePicture;
	
	public List<Image> profilePictures;
	public List<Text> profileTexts;
	
	public Image icon1;
	public Image icon2;
	public Image icon3;
	
	public Image ad;
	
	/// <summary>
	/// Looks the object up again on every access, in the data manager under the sync manager's
	/// slot; the cast throws InvalidCastException if that slot holds anything other than
	/// SaveDataDemo.
	/// </summary>
	public SaveDataDemo SaveData
	{
		get { return (SaveDataDemo)_dataManager.GetSaveData(_syncManager.saveDataSlot); }
	}
	
	protected void Awake()
	{
		_playFabManager = PlayFabManager.Instance;
		_purchaseManager = PurchaseManager.Instance;
		_facebookManager = FacebookManager.Instance;
		_dataManager = DataManager.Instance;
		_syncManager = PlayFabSyncManager.Instance;
		
		// From here on the PlayFab manager validates purchases, so this is set before any
		// PurchaseProduct call can run.
		_purchaseManager.Validator = _playFabManager;
		
		
		// Both handlers are empty; the Delegate assignment hands this object, and with it
		// ResolveConflict, to the sync manager.
		_syncManager.Initialized += OnSyncManagerInit;
		_syncManager.Synced += OnSyncManagerSync;
		_syncManager.Delegate = this;
		
		// Two values of 10 and one of 20 exercise EncryptedInt's == and != operators; the results
		// are only printed.
		EncryptedInt a = new EncryptedInt(10);
		EncryptedInt b = new EncryptedInt(20);
		EncryptedInt c = new EncryptedInt(10);
		
		if (a == b) {
			Print("a is equal to b");
		} else {
			Print("a is not equal to b");
		}
		
		if (a == c) {
			Print("a is equal to c");
		} else {
			Print("a is not equal to c");
		}
		
		if(b != c){
			Print ("b is not equal to c");
		}else{
			Print("b is equal to c");
		}
	}
	
	void OnSyncManagerInit(PlayFabSyncManager manager)
	{
	}
	
	void OnSyncManagerSync(PlayFabSyncManager manager)
	{
	}
	
	public void LoadScene()
	{
		// Additive mode keeps the scenes already open alongside "Two"; LoadSceneOne removes it
		// again.
		SceneManager.LoadScene("Two", LoadSceneMode.Additive);
	}
	
	public void LoadSceneOne()
	{
		SceneManager.UnloadScene("Two");
	}
	
	public void Save()
	{
		_syncManager.SaveAndSync ();
	}
	
	private IEnumerator SyncALot()
	{
		while (true) {
			
			_syncManager.SaveAndSync();
			yield return null;
		}
	}
	
	public void ModifyData()
	{
		// The integer overload of Random.Range excludes its upper bound, so coins fall between 0
		// and 99999.
		SaveData.Coins = Random.Range(0, 100000);
		
		Print ("Setting random coins to: " + SaveData.Coins);
	}
	
	
	public void ResolveConflict(PlayFabData localData, PlayFabData cloudData, System.Action<PlayFabSyncResolution> resolution)
	{	
		Print ("local data: " + localData.DataTimestamp);
		Print ("cloud data: " + cloudData.DataTimestamp);
		
		// Every conflict is answered with OverwriteLocalAndKeepCloud; the two timestamps are only
		// logged.
		resolution(PlayFabSyncResolution.OverwriteLocalAndKeepCloud);
	}
	
	#region Purchase Demo	
	
	//Purchase the Product
	public void PurchaseProduct(int productNumber)
	{		
		// productNumber indexes the purchase manager's product list, and an index outside that
		// list throws.
		_purchaseManager.Purchase (_purchaseManager.Products[productNumber].definition.id);		
	}
	
	#endregion
	
	#region Profile
	public void FetchProfilePicture ()
	{
		// The sprite rect is fixed at the requested 100 by 100, and pivot (0,0) is the bottom-left
		// corner.
		_playFabManager.FetchProfilePicture (PlayFabManager.Instance.PlayFabId, 100, 100, (PlayFabManager playfabManager, Texture2D texture) => {
			profilePicture.sprite = Sprite.Create(texture, new Rect(0,0, 100, 100), new Vector2(0,0));
			},null);
		
		_playFabManager.FetchProfileName (PlayFabManager.Instance.PlayFabId, (PlayFabManager manager, string name)=>{ Debug.Log("the name fetched: " + name ); }, null);
	}
	#endregion
	
	#region Friends
	public void PrintFriends()
	{
		_playFabManager.FetchFriendsList((PlayFabManager manager, List<FriendInfo> friends) => {
			foreach(FriendInfo info in friends)
			{
				Print ("The friend: " + info.FriendPlayFabId);
			}
		}, null);
	}
	
	public void PrintInvitableFriends()
	{
		_facebookManager.FetchInvitableFriendsForCurrentUser((FacebookManager manager, List<FacebookInvitableFriend> friends) => {
			foreach(FacebookInvitableFriend f in friends)
				Print ("(" + f.id + ") " + f.name);
		}, null);
	}
	
	#endregion
	
	#region News
	
	public void PrintNews()
	{
		_playFabManager.FetchNews (10, (PlayFabManager manager, List<TitleNewsItem> newsItems) => {
			foreach(TitleNewsItem item in newsItems)
			{
				Print ("The title: " + item.Title);
				Print ("The body: " + item.Body);
			}
		}, null);
	}
	
	#endregion
	
	#region Time
	public void PrintTime()
	{
		_playFabManager.FetchTime ((PlayFabManager manager, System.DateTime time) => {
			Print("The time is: " + time);
		}, null);
	}
	#endregion
	
	#region More Games
	public void FetchMoreGames()
	{
		PlayFabMoreGamesManager.Instance.FetchGamesList((PlayFabMoreGamesManager manager, List<PlayFabMoreGamesEntry> games) => {
			// i numbers the games from 1. Each pass copies i into slot so that SetIcon keeps its
			// own number rather than the counter's final value. Only slots 1 to 3 get an icon;
			// icons for later games are still fetched but never shown.
			int i = 0;
			Print ("the count: " + games.Count);
			foreach(PlayFabMoreGamesEntry g  in games)
			{
				i = i + 1;
				int slot = i;
				Print ("The game: " + g.name);
				
				void SetIcon(PlayFabMoreGamesManager manager, Texture2D texture)
				{
					if(slot == 1)
					{
						icon1.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
						
					}
					else if(slot == 2)
					{
						icon2.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
						
					}
					else if(slot == 3)
					{
						icon3.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
						
					}
				}
				PlayFabMoreGamesManager.Instance.FetchIcon (g, SetIcon, null);
			}
		}, null);
	}
	#endregion
	
	#region Ad Network
	public void ShowAd()
	{
		PlayFabAdManager.Instance.FetchImageAd ((PlayFabAdManager manager, PlayFabImageAd imageAd) => {
			Texture2D texture = imageAd.image;
			
			ad.sprite = Sprite.Create(texture, new Rect(0,0, texture.width, texture.height), new Vector2(0,0));
		},null);
	}
	#endregion
	
	#region Gifts
	public void FetchGifts()
	{
		// Set before the fetch, so the gift manager already has this object as its delegate while
		// the request runs.
		PlayFabGiftManager.Instance.Delegate = this;
		PlayFabGiftManager.Instance.FetchClaimableGifts ((PlayFabGiftManager manager, System.DateTime date, List<PlayFabGift> gifts) => {
			foreach(PlayFabGift gift in gifts)
			{
				Print("The gift: " + gift.title);
			}
		}, null);
	}
	
	public bool HasClaimedGift(string giftID)
	{
		return false;
	}
	
	public string GetPlayFabId()
	{
		return PlayFabManager.Instance.PlayFabId;
	}
	
	public int GetPurchaseCount()
	{
		return 0;
	}
	
	public System.DateTime GetFirstLoginDate()
	{
		return System.DateTime.Now;
	}
	#endregion
}
