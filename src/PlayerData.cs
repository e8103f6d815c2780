/*
 * Holds one player's saved progress (coins, power-ups, stats, prizes, rewards, membership,
 * settings, and spawn records for crane, food crane and coin dozer items) and moves it between a
 * binary-serialized local copy and PlayFab user data. Each property setter raises
 * NotifyPropertyChanged only when the value changes. For the cloud, GetUserData packs state into
 * six string keys, IngestUserData unpacks the same keys, and Equals compares a cloud record
 * against local state. Power-ups and stats live in Hashtables that binary serialization skips, so
 * PreSerialize copies them into JSON strings and PostDeserialize rebuilds them, converting the
 * older list form when the data model version is "1".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using Lanretor.PlayFab;
using PlayFab;
using PlayFab.ClientModels;
using Lanretor.Util;
using MiniJSON;

/// <summary>
/// BinaryFormatter writes every field not marked NonSerialized and matches fields by name on
/// reading, so renaming or retyping a field stops existing saves from loading into it.
/// </summary>
[System.Serializable]
public class PlayerData : PlayFabData
{
  private System.TimeSpan _totalTimePlayed;

  private System.DateTime _lastActiveSessionTime;

  private float _lerpTime;

  /// <summary>
  /// Coins, power-ups, stats, rewards and membership are held in EncryptedInt objects and are
  /// always read and written through their Value property.
  /// </summary>
  private EncryptedInt _coins;

  private float _coinRestockTimer;

  /// <summary>
  /// Power-up counts as stored by data model version 1, one entry per PowerupType numeric value;
  /// PostDeserialize converts it into _powerUpsV1.
  /// </summary>
  private List<EncryptedInt> _powerUps;

  /// <summary>
  /// Keyed by PowerupType member name, each value an EncryptedInt. Because it is NonSerialized, a
  /// binary save carries its contents only through _powerupsString.
  /// </summary>
  [System.NonSerialized]
  private Hashtable _powerUpsV1;

  /// <summary>
  /// JSON copy of _powerUpsV1 made by PreSerialize. As an OptionalField it reads as null from a
  /// stream written before it existed, which PostDeserialize checks for; every other optional field
  /// likewise comes back as null, 0 or false from such a stream.
  /// </summary>
  [OptionalField(VersionAdded = 2)]
  private string _powerupsString;

  private List<ItemSpawnData> _craneItems;

  /// <summary>
  /// Missing from saves older than version 5; PostDeserialize gives those an empty list.
  /// </summary>
  [OptionalField(VersionAdded = 5)]
  private List<ItemSpawnData> _foodCraneItems;

  private List<ItemSpawnData> _coinDozerItems;

  private List<CollectedPrize> _collectedPrizes;


  /// <summary>
  /// One entry per RewardType, indexed by the enum's numeric value. Init sizes it to the number of
  /// RewardType names, and GetGameReward, SetGameReward and IngestGameRewards index it directly.
  /// </summary>
  private List<EncryptedInt> _gameRewards;

  /// <summary>
  /// Maps free-form stat keys to EncryptedInt. It is NonSerialized like _powerUpsV1, so binary
  /// saves carry it through _statsString.
  /// </summary>
  [System.NonSerialized]
  private Hashtable _statValues;

  [OptionalField(VersionAdded = 2)]
  private string _statsString;

  private EncryptedInt _dailiesEarned;

  private System.DateTime _dailyRewardClaimDate;

  private EncryptedInt _membershipType;

  private System.DateTime _membershipStartDate;

  private System.DateTime _membershipRewardClaimDate;

  private bool _isMusicEnabled;

  private bool _isSFXEnabled;

  [OptionalField(VersionAdded = 2)]
  private bool _hasPurchasedInApp;

  [OptionalField(VersionAdded = 3)]
  private string _reviewedVersion;

  [OptionalField(VersionAdded = 3)]
  private int _languageSetting;

  [OptionalField(VersionAdded = 3)]
  private BundleItem _lastBundleShown;

  [OptionalField(VersionAdded = 3)]
  private List<PurchasedBundleItem> _purchasedBundleItems;

  [OptionalField(VersionAdded = 4)]
  private int _lastGamePlayed;

  // Count the number of times the app has been booted
  [OptionalField(VersionAdded = 6)]
  private int _bootCount;

  [OptionalField(VersionAdded = 6)]
  private int _piggyBankCoins;

  #region Properties

  /// <summary>
  /// Assigning the value already held raises no notification; only a real change calls
  /// NotifyPropertyChanged with the property's name. Every setter in this region follows the same
  /// pattern.
  /// </summary>
  public System.TimeSpan TotalTimePlayed
  {
    get { return _totalTimePlayed; }
    set
    {
      if (value != _totalTimePlayed)
      {
        _totalTimePlayed = value;
        NotifyPropertyChanged("TotalTimePlayed");
      }
    }
  }

  public System.DateTime LastActiveSessionTime
  {
    get { return _lastActiveSessionTime; }
    set
    {
      if (value != _lastActiveSessionTime)
      {
        _lastActiveSessionTime = value;
        NotifyPropertyChanged("LastActiveSessionTime");
      }
    }
  }

  public float LerpTime
  {
    get { return _lerpTime; }
    set
    {
      if (value != _lerpTime)
      {
        _lerpTime = value;
        NotifyPropertyChanged("LerpTime");
      }
    }
  }

  /// <summary>
  /// Compares and stores the decrypted value while keeping the same EncryptedInt object in _coins.
  /// </summary>
  public int Coins
  {
    get { return _coins.Value; }
    set
    {
      if (value != _coins.Value)
      {
        _coins.Value = value;
        NotifyPropertyChanged("Coins");
      }
    }
  }

  public float CoinRestockTimer
  {
    get { return _coinRestockTimer; }
    set
    {
      if (value != _coinRestockTimer)
      {
        _coinRestockTimer = value;
        NotifyPropertyChanged("CoinRestockTimer");
      }
    }
  }

  /// <summary>
  /// Looks the entry up by the enum's member name, so a defined type with no entry in the table
  /// reads as 0. An undefined numeric value gives a null name, and the Hashtable then throws
  /// ArgumentNullException.
  /// </summary>
  public int GetPowerUp(PowerupType type)
  {
    if (!_powerUpsV1.ContainsKey(System.Enum.GetName(typeof(PowerupType), type))) return 0;

    return ((EncryptedInt)_powerUpsV1[System.Enum.GetName(typeof(PowerupType), type)]).Value;
  }

  /// <summary>
  /// Adds the key if it is absent and always stores a fresh EncryptedInt rather than updating the
  /// existing one.
  /// </summary>
  public void SetPowerUp(PowerupType type, int value)
  {
    _powerUpsV1[System.Enum.GetName(typeof(PowerupType), type)] = new EncryptedInt(value);
    NotifyPropertyChanged("owerUp");
  }

  public List<ItemSpawnData> CraneItems
  {
    get { return _craneItems; }
  }

  /// <summary>
  /// Snapshots the item's key, world position and rotation at call time; moving the item afterwards
  /// does not change the stored record. A null item throws NullReferenceException.
  /// </summary>
  public void AddCraneItem(BaseItem item)
  {
    ItemSpawnData spawnData = new ItemSpawnData(item.key, item.transform.position, item.transform.rotation);
    _craneItems.Add(spawnData);
    NotifyPropertyChanged("raneItem");
  }

  public List<ItemSpawnData> FoodCraneItems
  {
    get { return _foodCraneItems; }
  }

  public void AddFoodCraneItem(BaseItem item)
  {
    ItemSpawnData spawnData = new ItemSpawnData(item.key, item.transform.position, item.transform.rotation);
    _foodCraneItems.Add(spawnData);
    NotifyPropertyChanged("oodCraneItem");
  }

  public List<ItemSpawnData> CoinDozerItems
  {
    get { return _coinDozerItems; }
  }

  public void AddCoinDozerItem(BaseItem item)
  {
    ItemSpawnData spawnData = new ItemSpawnData(item.key, item.transform.position, item.transform.rotation);
    _coinDozerItems.Add(spawnData);
    NotifyPropertyChanged("oinDozerItem");
  }

  public List<CollectedPrize> CollectedPrizes
  {
    get { return _collectedPrizes; }
  }

  /// <summary>
  /// Keeps one CollectedPrize per key. The first call creates the entry, and every call, including
  /// that first one, adds one to Qty.
  /// </summary>
  public void CollectPrize(string prizeKey)
  {
    CollectedPrize prize = _collectedPrizes.Find(x => x.Key == prizeKey);
    if (prize == null)
    {
      prize = new CollectedPrize(prizeKey);
      _collectedPrizes.Add(prize);
    }
    prize.Qty++;
    NotifyPropertyChanged("CollectPrize");
  }

  /// <summary>
  /// True as soon as a key has an entry, whatever its Qty.
  /// </summary>
  public bool HasCollectedPrize(string prizeKey)
  {
    return _collectedPrizes.Exists(x => x.Key == prizeKey);
  }

  public List<EncryptedInt> GameRewards
  {
    get { return _gameRewards; }
  }

  /// <summary>
  /// Casts the stored int back to RewardState. A rewardType whose numeric value falls outside 0 to
  /// count-1 makes the list indexer throw ArgumentOutOfRangeException.
  /// </summary>
  public RewardState GetGameReward(RewardType rewardType)
  {
    EncryptedInt val = _gameRewards[(int)rewardType];
    return (RewardState)val.Value;
  }

  /// <summary>
  /// Writes through the EncryptedInt already held in the list, so the GameRewards list exposes the
  /// new value.
  /// </summary>
  public void SetGameReward(RewardType rewardType, RewardState rewardState)
  {
    EncryptedInt val = _gameRewards[(int)rewardType];
    val.Value = (int)rewardState;
    NotifyPropertyChanged("ameReward");
  }

  /// <summary>
  /// A missing key reads as 0, so callers need not create a stat before reading it.
  /// </summary>
  public int GetStat(string key)
  {
    if (!_statValues.ContainsKey(key)) return 0;

    return ((EncryptedInt)_statValues[key]).Value;
  }
  /// <summary>
  /// Replaces any existing entry with a new EncryptedInt.
  /// </summary>
  public void SetStat(string key, int value)
  {
    _statValues[key] = new EncryptedInt(value);
    NotifyPropertyChanged("tat");
  }
  /// <summary>
  /// Adds to an existing value or starts a missing key at increment: with no entry,
  /// IncrementStat(k, 3) stores 3, and a second call raises it to 6. Unlike SetStat, it raises no
  /// change notification.
  /// </summary>
  public void IncrementStat(string key, int increment)
  {
    if (_statValues.ContainsKey(key))
    {
      EncryptedInt val = (EncryptedInt)_statValues[key];
      val.Value += increment;
    }
    else
    {
      _statValues[key] = new EncryptedInt(increment);
    }
  }

  public int DailiesEarned
  {
    get { return _dailiesEarned.Value; }
    set
    {
      if (value != _dailiesEarned.Value)
      {
        _dailiesEarned.Value = value;
        NotifyPropertyChanged("DailiesEarned");
      }
    }
  }

  public System.DateTime DailyRewardClaimDate
  {
    get { return _dailyRewardClaimDate; }
    set
    {
      if (value != _dailyRewardClaimDate)
      {
        _dailyRewardClaimDate = value;
        NotifyPropertyChanged("DailyRewardClaimDate");
      }
    }
  }

  public int MembershipType
  {
    get { return _membershipType.Value; }
    set
    {
      if (value != _membershipType.Value)
      {
        _membershipType.Value = value;
        NotifyPropertyChanged("MembershipType");
      }
    }
  }

  public System.DateTime MembershipStartDate
  {
    get { return _membershipStartDate; }
    set
    {
      if (value != _membershipStartDate)
      {
        _membershipStartDate = value;
        NotifyPropertyChanged("MembershipStartDate");
      }
    }
  }

  public System.DateTime MembershipRewardClaimDate
  {
    get { return _membershipRewardClaimDate; }
    set
    {
      if (value != _membershipRewardClaimDate)
      {
        _membershipRewardClaimDate = value;
        NotifyPropertyChanged("MembershipRewardClaimDate");
      }
    }
  }

  public bool IsMusicEnabled
  {
    get { return _isMusicEnabled; }
    set
    {
      if (value != _isMusicEnabled)
      {
        _isMusicEnabled = value;
        NotifyPropertyChanged("IsMusicEnabled");
      }
    }
  }

  public bool IsSFXEnabled
  {
    get { return _isSFXEnabled; }
    set
    {
      if (value != _isSFXEnabled)
      {
        _isSFXEnabled = value;
        NotifyPropertyChanged("IsSFXEnabled");
      }
    }
  }

  public bool HasPurchasedInApp
  {
    get { return _hasPurchasedInApp; }
    set
    {
      if (value != _hasPurchasedInApp)
      {
        _hasPurchasedInApp = value;
        NotifyPropertyChanged("HasPurchasedInApp");
      }
    }
  }

  public string ReviewedVersion {
    get { return _reviewedVersion; }
    set {
      if(value != _reviewedVersion) {
        _reviewedVersion = value;
        NotifyPropertyChanged("ReviewedVersion");
      }
    }
  }

  public int LanguageSetting {
    get { return _languageSetting; }
    set {
      if(value != _languageSetting) {
        _languageSetting = value;
        NotifyPropertyChanged("LanguageSetting");
      }
    }
  }

  public BundleItem LastBundleShown {
    get { return _lastBundleShown; }
    set {
      if(value != _lastBundleShown) {
        _lastBundleShown = value;
        NotifyPropertyChanged("LastBundleShown");
      }
    }
  }

  public List<PurchasedBundleItem> PurchasedBundleItems
  {
    get { return _purchasedBundleItems; }
  }

  /// <summary>
  /// Appends without checking whether an equal item is already listed.
  /// </summary>
  public void AddPurchasedBundleItem(PurchasedBundleItem bundleItem)
  {
    _purchasedBundleItems.Add(bundleItem);
    NotifyPropertyChanged("urchasedBundleItem");
  }

  public int LastGamePlayed
  {
    get { return _lastGamePlayed; }
    set
    {
      if (value != _lastGamePlayed)
      {
        _lastGamePlayed = value;
        NotifyPropertyChanged("LastGamePlayed");
      }
    }
  }

  public int BootCount
  {
    get { return _bootCount; }
    set
    {
      if (value != _bootCount)
      {
        _bootCount = value;
        NotifyPropertyChanged("BootCount");
      }
    }
  }

  public int PiggyBankCoins
  {
    get { return _piggyBankCoins; }
    set
    {
      if (value != _piggyBankCoins)
      {
        _piggyBankCoins = value;
        NotifyPropertyChanged("PiggyBankCoins");
      }
    }
  }

  #endregion Properties

  #region Initialization

  /// <summary>
  /// Builds the default state for a new player: zero balances, empty lists, music and SFX on, and
  /// every DateTime field at DateTime.MinValue. Power-ups get one zero entry per PowerupType name
  /// and game rewards one zero entry per RewardType name, which is the layout GetPowerUp and
  /// GetGameReward read.
  /// </summary>
  protected override void Init()
  {
    _lastActiveSessionTime = System.DateTime.MinValue;
    _lerpTime = 0;
    _coinRestockTimer = 0;
    _craneItems = new List<ItemSpawnData>();
    _foodCraneItems = new List<ItemSpawnData>();
    _coinDozerItems = new List<ItemSpawnData>();
    _reviewedVersion = string.Empty;
    _languageSetting = 0;
    _purchasedBundleItems = new List<PurchasedBundleItem>();
    _lastGamePlayed = 0;
    _bootCount = 0;
    _piggyBankCoins = 0;

    _totalTimePlayed = System.TimeSpan.Zero;

    _coins = new EncryptedInt(0);

    _collectedPrizes = new List<CollectedPrize>();

    _statValues = new Hashtable();

    _powerUpsV1 = new Hashtable();

    foreach (string str in System.Enum.GetNames(typeof(PowerupType)))
    { 
      _powerUpsV1.Add(str, new EncryptedInt(0));
    }

    _gameRewards = new List<EncryptedInt>();

    for (int i = 0, iMax = System.Enum.GetNames(typeof(RewardType)).Length; i < iMax; i++)
    {
      _gameRewards.Add(new EncryptedInt(0));
    }

    _dailiesEarned = new EncryptedInt(0);
    _dailyRewardClaimDate = System.DateTime.MinValue;

    _membershipType = new EncryptedInt(0);
    _membershipStartDate = System.DateTime.MinValue;
    _membershipRewardClaimDate = System.DateTime.MinValue;

    _isMusicEnabled = true;
    _isSFXEnabled = true;

    _hasPurchasedInApp = false;
  }

  #endregion Initialization

  #region PlayFab

  /// <summary>
  /// Produces a JSON object mapping each prize key to its Qty. Dictionary.Add throws on a repeated
  /// key, and CollectPrize's one-entry-per-key rule prevents repeats.
  /// </summary>
  private string GetCollectedPrizesJSON()
  {
    Dictionary<string, int> data = new Dictionary<string, int>();

    foreach (CollectedPrize prize in _collectedPrizes)
    {
      data.Add(prize.Key, prize.Qty);
    }
    return Json.Serialize(data);
  }

  /// <summary>
  /// Replaces the local prize list with the incoming one, so local prizes absent from the JSON are
  /// dropped. If the payload is not a JSON object, data is null and the loop throws
  /// NullReferenceException.
  /// </summary>
  private void IngestCollectedPrizesJSON(string jsonString)
  {
    Dictionary<string, object> data = Json.Deserialize(jsonString) as Dictionary<string, object>;

    _collectedPrizes.Clear();

    foreach (KeyValuePair<string, object> entry in data)
    {
      // Skips a key already added in this pass, keeping one entry per key.
      if (HasCollectedPrize(entry.Key)) continue;
      CollectedPrize prize = new CollectedPrize(entry.Key);
      // Convert.ToInt32 accepts whichever numeric type the JSON parser produced; a value outside
      // the int range throws OverflowException.
      prize.Qty = System.Convert.ToInt32(entry.Value);
      _collectedPrizes.Add(prize);
    }
  }

  /// <summary>
  /// Builds three nested objects: GameRewards keyed by RewardType name, and DailyRewards and
  /// MembershipRewards keyed by property name. IngestRewardsJSON and Equals look up the same key
  /// names, so a rename here must be mirrored in both.
  /// </summary>
  private string GetRewardsJSON()
  {
    Dictionary<string, Dictionary<string, object>> data = new Dictionary<string, Dictionary<string, object>>();

    // Game Rewards
    Dictionary<string, object> rewardsData = new Dictionary<string, object>();
    int i = 0;
    foreach (EncryptedInt rewardValue in _gameRewards)
    {
      // List position i is taken as the RewardType numeric value, the same indexing Init and
      // GetGameReward use; string concatenation turns the enum into its member name.
      RewardType type = (RewardType)i;
      string key = "" + type;
      rewardsData.Add(key, rewardValue.Value);
      i++;
    }

    // Daily Rewards
    Dictionary<string, object> dailyRewardsData = new Dictionary<string, object>();
    dailyRewardsData.Add("DailiesEarned", DailiesEarned);
    // DateTime values go to the serializer as objects and are read back with Convert.ToDateTime.
    dailyRewardsData.Add("DailyRewardClaimDate", DailyRewardClaimDate);

    // Membership Rewards
    Dictionary<string, object> memRewardsData = new Dictionary<string, object>();
    memRewardsData.Add("MembershipType", MembershipType);
    memRewardsData.Add("MembershipStartDate", MembershipStartDate);
    memRewardsData.Add("MembershipRewardClaimDate", MembershipRewardClaimDate);

    data.Add("GameRewards", rewardsData);
    data.Add("DailyRewards", dailyRewardsData);
    data.Add("MembershipRewards", memRewardsData);

    return Json.Serialize(data);
  }

  /// <summary>
  /// Each of the three sections is optional; a missing section leaves the matching local values
  /// unchanged.
  /// </summary>
  private void IngestRewardsJSON(string jsonString)
  {
    Dictionary<string, object> data = Json.Deserialize(jsonString) as Dictionary<string, object>;

    object gameRewardsData;
    if (data.TryGetValue("GameRewards", out gameRewardsData))
    {
      IngestGameRewards(gameRewardsData);
    }

    object dailyRewardsData;
    if (data.TryGetValue("DailyRewards", out dailyRewardsData))
    {
      IngestDailyRewards(dailyRewardsData);
    }

    object memRewardsData;
    if (data.TryGetValue("MembershipRewards", out memRewardsData))
    {
      IngestMembershipRewards(memRewardsData);
    }
  }

  /// <summary>
  /// Names not defined in RewardType are ignored, and rewards absent from the JSON keep their local
  /// values. Writes go straight to the EncryptedInt, so no notification is raised.
  /// </summary>
  private void IngestGameRewards(object jsonDict)
  {
    Dictionary<string, object> data = jsonDict as Dictionary<string, object>;
    foreach (KeyValuePair<string, object> entry in data)
    {
      if (System.Enum.IsDefined(typeof(RewardType), entry.Key))
      {
        RewardType type = (RewardType)System.Enum.Parse(typeof(RewardType), entry.Key);
        _gameRewards[(int)type].Value = System.Convert.ToInt32(entry.Value);
      }
    }
  }

  /// <summary>
  /// Assigns through the properties, so each value that actually changes raises its notification.
  /// </summary>
  private void IngestDailyRewards(object jsonDict)
  {
    Dictionary<string, object> data = jsonDict as Dictionary<string, object>;

    object dailiesEarned;
    if (data.TryGetValue("DailiesEarned", out dailiesEarned))
    {
      DailiesEarned = System.Convert.ToInt32(dailiesEarned);
    }

    object dailyRewardClaimDate;
    if (data.TryGetValue("DailyRewardClaimDate", out dailyRewardClaimDate))
    {
      // Convert.ToDateTime parses a string value using the current culture's date formats.
      DailyRewardClaimDate = System.Convert.ToDateTime(dailyRewardClaimDate);
    }
  }

  private void IngestMembershipRewards(object jsonDict)
  {
    Dictionary<string, object> data = jsonDict as Dictionary<string, object>;

    object membershipType;
    if (data.TryGetValue("MembershipType", out membershipType))
    {
      MembershipType = System.Convert.ToInt32(membershipType);
    }

    object membershipStartDate;
    if (data.TryGetValue("MembershipStartDate", out membershipStartDate))
    {
      MembershipStartDate = System.Convert.ToDateTime(membershipStartDate);
    }

    object membershipRewardClaimDate;
    if (data.TryGetValue("MembershipRewardClaimDate", out membershipRewardClaimDate))
    {
      MembershipRewardClaimDate = System.Convert.ToDateTime(membershipRewardClaimDate);
    }
  }

  /// <summary>
  /// Hashtable enumeration order is unspecified, so key order in the JSON can differ from call to
  /// call; every reader looks keys up by name.
  /// </summary>
  private string GetPowerUpsJSON()
  {
    Dictionary<string, int> data = new Dictionary<string, int>();
      // convert hashtable to dictionary
    foreach (System.Collections.DictionaryEntry d in _powerUpsV1)
    {
      data.Add((string)d.Key, ((EncryptedInt)d.Value).Value);
    }

    return Json.Serialize(data);
  }

  /// <summary>
  /// Merges rather than replaces: unknown names are skipped, and power-ups absent from the JSON
  /// keep their current counts. Each accepted entry goes through SetPowerUp and raises its
  /// notification.
  /// </summary>
  private void IngestPowerUpsJSON(string jsonString)
  {
    Dictionary<string, object> data = Json.Deserialize(jsonString) as Dictionary<string, object>;

    foreach (KeyValuePair<string, object> entry in data)
    {
      if (!System.Enum.IsDefined(typeof(PowerupType), entry.Key)) continue;

      PowerupType type = (PowerupType)System.Enum.Parse(typeof(PowerupType), entry.Key);

      SetPowerUp(type, System.Convert.ToInt32(entry.Value));
    }
  }

  /// <summary>
  /// Decrypts each stat through GetStat into a plain dictionary that the serializer can handle.
  /// </summary>
  private string GetStatsJSON()
  {
    Dictionary<string, int> data = new Dictionary<string, int>();

    // convert hashtable to dictionary
    foreach (string key in _statValues.Keys)
    {
      data.Add(key, GetStat(key));
    }

    return Json.Serialize(data);
  }

  /// <summary>
  /// Replaces the whole table, so stats absent from the JSON are dropped.
  /// </summary>
  private void IngestStatsJSON(string jsonString)
  {
    Dictionary<string, object> data = Json.Deserialize(jsonString) as Dictionary<string, object>;

    _statValues = new Hashtable();

    foreach (KeyValuePair<string, object> entry in data)
    {

      // If a key repeats, the first value is kept.
      if (_statValues.ContainsKey(entry.Key)) continue;

      SetStat(entry.Key, System.Convert.ToInt32(entry.Value));
    }
  }

  /// <summary>
  /// Only HasPurchasedInApp and PiggyBankCoins travel in the General section.
  /// </summary>
  private string GetGeneralJSON()
  {
    Dictionary<string, object> data = new Dictionary<string, object>();
    data.Add("HasPurchasedInApp", HasPurchasedInApp);
    data.Add("PiggyBankCoins", PiggyBankCoins);

    return Json.Serialize(data);
  }

  /// <summary>
  /// A missing key leaves the matching local value as it is; each present key is assigned through
  /// its property.
  /// </summary>
  private void IngestGeneralJSON(string jsonString)
  {
    Dictionary<string, object> data = Json.Deserialize(jsonString) as Dictionary<string, object>;

    object hasPurchasedInApp;
    if (data.TryGetValue("HasPurchasedInApp", out hasPurchasedInApp))
    {
      HasPurchasedInApp = System.Convert.ToBoolean(hasPurchasedInApp);
    }

    object piggyBankCoins;
    if (data.TryGetValue("PiggyBankCoins", out piggyBankCoins))
    {
      PiggyBankCoins = System.Convert.ToInt32(piggyBankCoins);
    }
  }

  /// <summary>
  /// Produces the flat string-to-string map used for PlayFab user data: Coins as a decimal string
  /// and each other section as JSON text. IngestUserData and Equals read these same six keys.
  /// </summary>
  public override Dictionary<string, string> GetUserData()
  {
    Dictionary<string, string> data = new Dictionary<string, string>();
    data.Add("Coins", System.Convert.ToString(_coins.Value));

    data.Add("PowerUps", GetPowerUpsJSON());
    data.Add("CollectedPrizes", GetCollectedPrizesJSON());
    data.Add("Rewards", GetRewardsJSON());
    data.Add("Stats", GetStatsJSON());
    data.Add("General", GetGeneralJSON());
    return data;
  }

  /// <summary>
  /// Runs the base ingestion first, then applies each known key that is present. A missing key
  /// leaves that part of local state untouched.
  /// </summary>
  public override void IngestUserData(Dictionary<string, UserDataRecord> userData)
  {
    base.IngestUserData(userData);

    // Coins
    UserDataRecord userCoins;
    if (userData.TryGetValue("Coins", out userCoins))
    {
      // Writes the field directly, so no Coins notification is raised; a non-numeric value makes
      // Convert.ToInt32 throw FormatException.
      _coins.Value = System.Convert.ToInt32(userCoins.Value);
    }

    // PowerUps
    UserDataRecord userPowerUps;
    if (userData.TryGetValue("PowerUps", out userPowerUps))
    {
      IngestPowerUpsJSON(userPowerUps.Value);
    }

    // Prizes
    UserDataRecord collectedPrizes;
    if (userData.TryGetValue("CollectedPrizes", out collectedPrizes))
    {
      IngestCollectedPrizesJSON(collectedPrizes.Value);
    }

    // Rewards
    UserDataRecord userRewards;
    if (userData.TryGetValue("Rewards", out userRewards))
    {
      IngestRewardsJSON(userRewards.Value);
    }

    // Stats
    UserDataRecord userStats;
    if (userData.TryGetValue("Stats", out userStats))
    {
      IngestStatsJSON(userStats.Value);
    }

    // General
    UserDataRecord generalData;
    if (userData.TryGetValue("General", out generalData))
    {
      IngestGeneralJSON(generalData.Value);
    }
  }

  /// <summary>
  /// Rebuilds the NonSerialized hashtables after a binary load. In data model version "1",
  /// power-ups were stored as a list indexed by PowerupType value, so each index is cast back to
  /// the enum; in that branch only power-ups are converted. Later versions stored JSON strings,
  /// which go through the same ingest methods used for cloud data.
  /// </summary>
  protected override void PostDeserialize()
  {
    base.PostDeserialize();

    // data model version 1
    if(DataModelVersion.Equals("1"))
    {
      // Convert Powerups to hash
      if (_powerUps != null)
      {
        for(int i = 0; i < _powerUps.Count; i++)
        {
          // Index i maps to PowerupType value i, so the third list entry becomes the power-up
          // whose numeric value is 2.
          PowerupType type = (PowerupType)i;
          int value = _powerUps[i].Value;

          SetPowerUp(type, value);
        }
      }
    }
    else
    {
      if(_powerupsString != null)
      {
        IngestPowerUpsJSON(_powerupsString);
      }

      if (_statsString != null)
      {
        IngestStatsJSON(_statsString);
      }
    }

    // A save older than version 5 has no food crane list; it gets an empty one.
    if (_foodCraneItems == null)
    {
      // Gives saves from before version 5 an empty list so AddFoodCraneItem and FoodCraneItems
      // work on them.
      _foodCraneItems = new List<ItemSpawnData>();
    }
  }

  /// <summary>
  /// Runs before a binary save and copies the two NonSerialized hashtables into their serialized
  /// string fields, which are the only form in which that data is saved.
  /// </summary>
  protected override void PreSerialize()
  {
    _powerupsString = GetPowerUpsJSON();
    _statsString = GetStatsJSON();
  }

  /// <summary>
  /// Compares a cloud record with local state. It logs both sides and returns false at the first
  /// mismatch, or returns true when none is found. Only keys present in the cloud record are
  /// checked, so a local power-up or stat that is missing from the cloud data does not count as a
  /// conflict, and any section absent from userData is skipped.
  /// </summary>
  public override bool Equals(Dictionary<string, UserDataRecord> userData)
  {
    // COINS
    UserDataRecord record;
    if (userData.TryGetValue("Coins", out record))
    {
      EncryptedInt cloudValue = new EncryptedInt(0);
      cloudValue.Value = System.Convert.ToInt32(record.Value);

      // make sure the values are the same
      if (_coins.Value != cloudValue.Value)
      {
        Debug.Log("SYNC CONFLICT: Coins not equal!");
        Debug.Log("Local: " + _coins.Value);
        Debug.Log("Cloud: " + cloudValue.Value);
        return false;
      }
    }

    // POWERUPS
    if (userData.TryGetValue("PowerUps", out record))
    {
      Dictionary<string, object> data = Json.Deserialize(record.Value) as Dictionary<string, object>;
      EncryptedInt localValue, cloudValue;
      foreach (KeyValuePair<string, object> entry in data)
      {
        // check that local record contains this entry
        if (!_powerUpsV1.ContainsKey(entry.Key))
        {
          Debug.Log("SYNC CONFLICT: " + entry.Key + "does not exist in local record!");
          return false;
        }

        // check that the values are the same
        cloudValue = new EncryptedInt(System.Convert.ToInt32(entry.Value));
        localValue = (EncryptedInt)_powerUpsV1[entry.Key];

        if (localValue.Value != cloudValue.Value)
        {
          Debug.Log("SYNC CONFLICT: Powerup value for " + entry.Key + " not equal!");
          Debug.Log("Local: " + localValue.Value);
          Debug.Log("Cloud: " + cloudValue.Value);
          return false;
        }
      }
    }

    // PRIZES
    if (userData.TryGetValue("CollectedPrizes", out record))
    {
      Dictionary<string, object> data = Json.Deserialize(record.Value) as Dictionary<string, object>;
      // Prizes match when the counts are equal and every cloud key exists locally; quantities are
      // not compared.
      if (_collectedPrizes.Count != data.Count)
      {
        Debug.Log("SYNC CONFLICT: Prize count not equal!");
        Debug.Log("Local: " + _collectedPrizes.Count);
        Debug.Log("Cloud: " + data.Count);
        return false;
      }

      foreach (KeyValuePair<string, object> entry in data)
      {
        if(!HasCollectedPrize(entry.Key))
        {
          Debug.Log("SYNC CONFLICT: " + entry.Key + "does not exist in local record!");
          return false;
        }
      }
    }

    // REWARDS
    if (userData.TryGetValue("Rewards", out record))
    {
      Dictionary<string, object> data = Json.Deserialize(record.Value) as Dictionary<string, object>;

      // GAME REWARDS
      object gameRewardsData;
      if (data.TryGetValue("GameRewards", out gameRewardsData))
      {
        Dictionary<string, object> rewardsData = gameRewardsData as Dictionary<string, object>;

        foreach (KeyValuePair<string, object> entry in rewardsData)
        {
          // Unlike IngestGameRewards, which skips unknown names, an unknown reward name here
          // counts as a conflict.
          if (!System.Enum.IsDefined(typeof(RewardType), entry.Key))
          {
            Debug.Log("SYNC CONFLICT: " + entry.Key + "is not a valid RewardType!");
            return false;
          }
          RewardType type = (RewardType)System.Enum.Parse(typeof(RewardType), entry.Key);

          int targetValue = System.Convert.ToInt32(entry.Value);
          // Indexes by the enum's numeric value, the same layout GetGameReward uses.
          int currValue = _gameRewards[(int)type].Value;
          if (targetValue != currValue)
          {
            Debug.Log("SYNC CONFLICT: Reward value for " + type + " not equal!");
            Debug.Log("Local: " + currValue);
            Debug.Log("Cloud: " + targetValue);
            return false;
          }
        }
      }

      // DAILIES
      object dailyRewardsData;
      if (data.TryGetValue("DailyRewards", out dailyRewardsData))
      {
        Dictionary<string, object> dailyRewards = dailyRewardsData as Dictionary<string, object>;

        object dailiesEarned;
        if (dailyRewards.TryGetValue("DailiesEarned", out dailiesEarned))
        {
          int targetValue = System.Convert.ToInt32(dailiesEarned);
          if(DailiesEarned != targetValue)
          {
            Debug.Log("SYNC CONFLICT: Dailies earned not equal!");
            Debug.Log("Local: " + DailiesEarned);
            Debug.Log("Cloud: " + targetValue);
            return false;
          }
        }

        object dailyRewardClaimDate;
        if (dailyRewards.TryGetValue("DailyRewardClaimDate", out dailyRewardClaimDate))
        {
          System.DateTime targetValue = System.Convert.ToDateTime(dailyRewardClaimDate);
          // Only year, month and day are compared, so two claim times on the same calendar day at
          // different hours count as equal.
          System.DateTime targetDate = new System.DateTime(targetValue.Year, targetValue.Month, targetValue.Day);
          System.DateTime currValue = new System.DateTime(DailyRewardClaimDate.Year,DailyRewardClaimDate.Month,DailyRewardClaimDate.Day);
          if (targetDate != currValue)
          {
            Debug.Log("SYNC CONFLICT: Daily reward claim date not equal!");
            Debug.Log("Local: " + currValue);
            Debug.Log("Cloud: " + targetDate);
            return false;
          }
        }
      }
    }

    // STATS
    if (userData.TryGetValue("Stats", out record))
    {
      Dictionary<string, object> data = Json.Deserialize(record.Value) as Dictionary<string, object>;
      EncryptedInt localValue, cloudValue;

      foreach (KeyValuePair<string, object> entry in data)
      {
        // check that local record contains this entry
        if (!_statValues.ContainsKey(entry.Key))
        {
          Debug.Log("SYNC CONFLICT: " + entry.Key + "does not exist in local record!");
          return false;
        }

        // check that the values are the same
        cloudValue = new EncryptedInt(System.Convert.ToInt32(entry.Value));
        localValue = (EncryptedInt)_statValues[entry.Key];

        if (localValue.Value != cloudValue.Value)
        {
          Debug.Log("SYNC CONFLICT: Stat value for " + entry.Key + " not equal!");
          Debug.Log("Local: " + localValue.Value);
          Debug.Log("Cloud: " + cloudValue.Value);
          return false;
        }
      }
    }

    // General
    if (userData.TryGetValue("General", out record))
    {
      Dictionary<string, object> data = Json.Deserialize(record.Value) as Dictionary<string, object>;
      object hasPurchasedInApp;
      
      // Only HasPurchasedInApp is compared from the General section.
      if (data.TryGetValue("HasPurchasedInApp", out hasPurchasedInApp))
      {
        bool targetValue = System.Convert.ToBoolean(hasPurchasedInApp);
        if (HasPurchasedInApp != targetValue)
        {
          Debug.Log("SYNC CONFLICT: HasPurchasedInApp value not equal!");
          Debug.Log("Local: " + HasPurchasedInApp);
          Debug.Log("Cloud: " + targetValue);
          return false;
        }
      }
    }

    return true;
  }

  #endregion PlayFab
}
