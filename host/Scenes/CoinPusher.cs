// The coin pusher ("gs_coin_pusher"): the bed with its pusher and swiper, the chute, the prize and
// refill spawners, the walls the power-ups raise, the collectors and the UI.
using System.Collections.Generic;
using System.Linq;
using CoinDozer;
using Lanretor.Recycler;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds a pusher item prefab on the named layer with a box collider, a mesh renderer and the
    /// extra component types, and returns the Rigidbody, which is added last.
    /// </summary>
    static Rigidbody DozerPrefab(string key, string layer, params System.Type[] components)
    {
        GameObject prefab = new GameObject(key);
        Engine.MakePrefab(prefab);
        prefab.layer = LayerMask.NameToLayer(layer);
        prefab.AddComponent<BoxCollider>();
        prefab.AddComponent<MeshRenderer>();
        foreach (System.Type t in components) prefab.AddComponent(t);
        return prefab.AddComponent<Rigidbody>();
    }

    /// <summary>The pusher's items: the coin, the giant coin and the prizes.</summary>
    static PrizeItemData DozerItems()
    {
        // Item 0 has to stay the plain coin, because the scene builder copies itemList[0] to make
        // the spawner's "dozercoin". The coin has chance 90, each prize chance 5, and the giant
        // coin leaves chance at its default.
        PrizeItemData data = ScriptableObject.CreateInstance<PrizeItemData>();
        data.itemList = new List<PrizeItem>
        {
            new PrizeItem { key = "Coin", value = 1, itemObject = DozerPrefab("Coin", "Coin", typeof(DozerCoin)), chance = 90 },
            new PrizeItem { key = "GiantCoin", value = 10, itemObject = DozerPrefab("GiantCoin", "Default", typeof(GiantCoin), typeof(AudioSource)) }
        };
        // Each key listed under "mayan_coin_pusher" gets its own prize prefab on the Prize layer
        // with value 0.
        data.itemList.AddRange(PrizeKeys["mayan_coin_pusher"].Select(key => new PrizeItem { key = key, value = 0, isPrize = true, chance = 5, itemObject = DozerPrefab(key, "Prize", typeof(DozerPrize)) }));
        return data;
    }

    /// <summary>
    /// Each (seconds, method, argument) tuple becomes one event on the wall's "Activate" clip; the
    /// MovableWall is returned so the caller can add the wall's own component beside it.
    /// </summary>
    static MovableWall Wall(string name, Transform parent, params (float seconds, string method, object argument)[] events)
    {
        GameObject wall = Make(name, parent, typeof(AudioSource));
        Animator animator = wall.AddComponent<Animator>();
        foreach (var e in events) animator.Clip("Activate", e.seconds, e.method, e.argument);
        return wall.AddComponent<MovableWall>();
    }

    static void CoinPusher()
    {
        GameObject root = Make("gs_coin_pusher");
        CoinDozerManager manager = root.AddComponent<CoinDozerManager>();
        manager.dataCollector = Make("DataCollector", root.transform).AddComponent<MachineDataCollector>();
        manager.dataCollector.gameMachine = GameMachine.CoinPusher;
        Camera camera = Make("Camera", root.transform).AddComponent<Camera>();
        camera.tag = "MainCamera";
        manager.gameCamera = camera.gameObject.AddComponent<GameCamera>();
        ObjectRecycler recycler = Make("Recycler", root.transform).AddComponent<ObjectRecycler>();
        // Four particle pools, each looked up by its key.
        foreach (string pool in new[] { "bonus_particles", "giant_coin_particles", "prize_particles", "splash_particles" })
            recycler.pools.Add(new ObjectRecycler.Pool { key = pool, prefab = EffectPrefab(pool) });
        // One item data object is shared by the chute, the item spawner, the refiller and the
        // initial spawner.
        PrizeItemData items = DozerItems();

        CoinDozerMachine machine = Make("Machine", root.transform).AddComponent<CoinDozerMachine>();
        manager.coinDozerMachine = machine;
        machine.items = Make("Items", machine.transform);
        machine.floorCollider = Make("Floor", machine.transform, typeof(BoxCollider));
        machine.floorCollider.layer = LayerMask.NameToLayer("Default");
        // A unit box scaled 4 by 1 by 6 about y -0.5 has its top at y 0 and spans x -2 to 2 and z
        // -3 to 3 in the machine's space.
        machine.floorCollider.transform.localPosition = new Vector3(0, -0.5f, 0);
        machine.floorCollider.transform.localScale = new Vector3(4, 1, 6);
        GameObject pusherObject = Make("Pusher", machine.transform, typeof(BoxCollider));
        // Kinematic, so the pusher's body is moved by code rather than by forces.
        pusherObject.AddComponent<Rigidbody>().isKinematic = true;
        pusherObject.transform.localPosition = new Vector3(0, 0.5f, 2);
        machine.pusher = pusherObject.AddComponent<Pusher>();
        // The pusher's travel on z runs from 1 to 3, and it starts at 2 inside that range.
        machine.pusher.minZ = 1;
        machine.pusher.maxZ = 3;
        machine.swiper = Make("Swiper", machine.transform).AddComponent<Swiper>();

        // machine.coinWall holds the MovableWall, and the CoinWall goes on the same object.
        // Timeline: at 0.5 s colliders toggle, the wall rises and ripple particles get 1; at 10 s
        // the wall moves again, at 10.5 s colliders toggle and ripples get 0, and at 11 s it
        // lowers, so it stands about ten seconds.
        CoinWall coinWall = (machine.coinWall = Wall("CoinWall", machine.transform,
            (0f, "OnMoveWall", null), (0.5f, "ToggleColliders", null), (0.5f, "OnRaiseWall", null), (0.5f, "ToggleRippleParticles", 1), (0.5f, "ToggleStreamParticles", null),
            (10f, "OnMoveWall", null), (10.5f, "ToggleColliders", null), (10.5f, "ToggleRippleParticles", 0), (10.5f, "ToggleStreamParticles", null), (11f, "OnLowerWall", null))).gameObject.AddComponent<CoinWall>();
        coinWall.colliders = new Collider[] { Make("Left", coinWall.transform).AddComponent<BoxCollider>(), Make("Right", coinWall.transform).AddComponent<BoxCollider>() };
        // The colliders start disabled, the state the two ToggleColliders events at 0.5 s and 10.5
        // s begin from.
        foreach (Collider c in coinWall.colliders) c.enabled = false;
        coinWall.rippleParticles = new[] { coinWall.gameObject.AddComponent<ParticleSystem>() };
        coinWall.streamParticles = new[] { Make("Stream", coinWall.transform).AddComponent<ParticleSystem>() };
        // Same pattern as the coin wall: colliders and bonus collectors toggle at 0.5 s and again
        // at 10.5 s, and the dividers lower at 11 s.
        BonusDivider divider = (machine.bonusDividers = Wall("BonusDividers", machine.transform,
            (0f, "OnMoveWall", null), (0.5f, "ToggleColliders", null), (0.5f, "ToggleBonusCollectors", null),
            (10f, "OnMoveWall", null), (10.5f, "ToggleBonusCollectors", null), (10.5f, "ToggleColliders", null), (11f, "OnLowerWall", null))).gameObject.AddComponent<BonusDivider>();
        divider.colliders = new Collider[] { Make("Divider", divider.transform).AddComponent<BoxCollider>() };
        divider.colliders[0].enabled = false;
        divider.bonusCollectors = Make("BonusCollectors", divider.transform);
        BonusCollector bonus = Make("BonusCollector", divider.bonusCollectors.transform, typeof(BoxCollider)).AddComponent<BonusCollector>();
        bonus.particlesSpawnPoint = bonus.transform;
        // The collectors start inactive, the state ToggleBonusCollectors begins from.
        divider.bonusCollectors.SetActive(false);

        // The chute sits at (0, 2, 1) and is its own chute object.
        CoinChuteSpawner chute = Make("Chute", machine.transform).AddComponent<CoinChuteSpawner>();
        chute.transform.localPosition = new Vector3(0, 2, 1);
        chute.coinDozerItemData = items;
        chute.chuteObject = chute.gameObject;
        chute.itemParent = machine.items.transform;
        machine.coinChuteSpawner = chute;

        GameObject spawnerObject = Make("ItemSpawner", machine.transform);
        // The prize manager and the item spawner share one object.
        manager.prizeManager = spawnerObject.AddComponent<DozerPrizeManager>();
        machine.itemSpawner = spawnerObject.AddComponent<DozerItemSpawner>();
        machine.itemSpawner.itemData = items;
        machine.itemSpawner.itemParent = machine.items;
        // Spawned items appear at y 2, anywhere between x -1 and 1 and z 0 and 2.
        machine.itemSpawner.spawnMinPosition = new Vector3(-1, 2, 0);
        machine.itemSpawner.spawnMaxPosition = new Vector3(1, 2, 2);
        // A copy of the coin prefab gets a DozerItem with key Coin and value 1 and is made a
        // prefab of its own, so the coin in the shared item data is left without it.
        GameObject dozerCoin = Instantiate(items.itemList[0].itemObject.gameObject);
        Engine.MakePrefab(dozerCoin);
        DozerItem dozerCoinItem = dozerCoin.AddComponent<DozerItem>();
        dozerCoinItem.key = "Coin";
        dozerCoinItem.value = 1;
        // Only this spawner gets an entry; the refiller and the initial spawner are given empty
        // lists.
        SetSpawnables(machine.itemSpawner, ("dozercoin", dozerCoin));

        DozerCoinRefiller refiller = Make("Refiller", machine.transform).AddComponent<DozerCoinRefiller>();
        refiller.itemParent = machine.items;
        refiller.spawnMinPosition = new Vector3(-1, 2, 0);
        refiller.spawnMaxPosition = new Vector3(1, 2, 2);
        // These fields are set by name through Set; a misspelled name throws ArgumentException
        // while the scene is built.
        Set(refiller, "minimumCoinCount", 20);
        Set(refiller, "spawnCount", 10);
        Set(refiller, "spawnInterval", 0.1f);
        Set(refiller, "coinDozerItemData", items);
        SetSpawnables(refiller);

        InitSpawner init = Make("InitSpawner", machine.transform).AddComponent<InitSpawner>();
        init.itemData = items;
        init.itemParent = machine.items;
        // Initial items start at y 0.1, just over the floor's top, across x -1.5 to 1.5 and z -2
        // to 1: 30 coins and 2 prizes.
        init.spawnMinPosition = new Vector3(-1.5f, 0.1f, -2);
        init.spawnMaxPosition = new Vector3(1.5f, 0.1f, 1);
        init.coinCount = 30;
        init.prizeCount = 2;
        SetSpawnables(init);
        manager.initialCoinSpawner = init;

        manager.coinCollector = Make("Collector", root.transform, typeof(BoxCollider), typeof(AudioSource)).AddComponent<CoinDozerCollector>();
        // The collector sits at z -3, the floor's front edge.
        manager.coinCollector.transform.localPosition = new Vector3(0, 0, -3);
        Make("LeftEdge", root.transform, typeof(BoxCollider)).AddComponent<BoundsDestroyer>();
        Make("RightEdge", root.transform, typeof(BoxCollider)).AddComponent<BoundsDestroyer>();
        manager.simultaneousCounter = Make("SimultaneousCounter", root.transform).AddComponent<CountdownTimer>();
        // The simultaneous counter counts down from 3 s.
        manager.simultaneousCounter.countdownTime = 3f;
        manager.spawnPoint = Point("SpawnPoint", root.transform, 0, 1, -3);
        manager.minimumHeight = Point("MinimumHeight", root.transform, 0, 0.5f, -2.5f);
        manager.prizeEffectPrefab = EffectPrefab("PrizeEffect");
        manager.earnPrefab = EffectPrefab("Earn");
        manager.coinBannerPrefab = CoinBannerPrefab();

        RectTransform ui = UI("UI", root.transform, 1080, 1920);
        ui.gameObject.AddComponent<Canvas>();
        manager.uiCanvas = ui;
        manager.bannerParent = UI("Banners", ui);
        CoinPanel coinPanel = BuildCoinPanel("CoinPanel", ui);
        coinPanel.tag = "CoinPanel";
        BuildParticleRewarder(ui, coinPanel);
        // A click on DropButton calls machine.SpawnCoin.
        Button("DropButton", ui, machine.SpawnCoin);
        manager.coinDropCounter = UI("DropStock", ui).gameObject.AddComponent<StockCounter>();
        // A stock of three drops restocking every 2 s; the three Stock images made below match
        // this count.
        manager.coinDropCounter.stockCount = 3;
        manager.coinDropCounter.restockTimer = 2f;
        CoinDropCounter dropCounter = manager.coinDropCounter.gameObject.AddComponent<CoinDropCounter>();
        dropCounter.coinImages = Enumerable.Range(0, 3).Select(i => UI("Stock" + i, manager.coinDropCounter.transform).gameObject.AddComponent<Image>()).ToArray();
        Button("ShopButton", ui, manager.LoadShop);
        Button("BackButton", ui, manager.BackToMenu);
        manager.cheatPanel = UI("CheatPanel", ui).gameObject;
        manager.cheatPanel.SetActive(false);

        // Four power-ups, in this order, fill manager.powerups; each becomes a button named after
        // its type.
        manager.powerups = new[] { PowerupType.CP_CoinWall, PowerupType.CP_Bonus, PowerupType.CP_Shake, PowerupType.CP_GiantCoin }.Select(type =>
        {
            Button button = Button(type.ToString(), ui, null);
            // 0.3 s into the "enable" clip, EnablePowerup is called.
            button.gameObject.AddComponent<Animator>().Clip("enable", 0.3f, "EnablePowerup");
            CoinDozerPowerup powerup = button.gameObject.AddComponent<CoinDozerPowerup>();
            powerup.powerupType = type;
            powerup.GetComponent<Cooldown>().cooldownTime = 2f;
            Quantity quantity = UI("Quantity", button.transform).gameObject.AddComponent<Quantity>();
            quantity.countText = Label("Count", quantity.transform);
            // The quantity field is set by name through Set.
            Set(powerup, "quantity", quantity);
            powerup.enabledImage = UI("Fill", button.transform).gameObject.AddComponent<Image>();
            powerup.powerupSource = button.gameObject.AddComponent<AudioSource>();
            // powerup is declared inside the lambda, so each listener captures its own power-up
            // rather than the last one built.
            button.onClick.AddListener(() => manager.UsePowerup(powerup));
            return powerup;
        }).ToArray();
    }

    /// <summary>An ItemSpawner's inspector list of spawnables by key.</summary>
    static void SetSpawnables(ItemSpawner spawner, params (string key, GameObject prefab)[] pairs)
    {
        // SpawnPair is a non-public type nested in ItemSpawner, so the list and its entries are
        // made by reflection: a List of SpawnPair is created, each (key, prefab) pair becomes one
        // entry with key and obj set, and the list replaces the spawner's items field.
        System.Type pairType = typeof(ItemSpawner).GetNestedType("SpawnPair", System.Reflection.BindingFlags.NonPublic);
        System.Collections.IList list = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(pairType));
        foreach (var pair in pairs)
        {
            // Passing true lets a non-public constructor be used.
            object spawnPair = System.Activator.CreateInstance(pairType, true);
            Set(spawnPair, "key", pair.key);
            Set(spawnPair, "obj", pair.prefab);
            list.Add(spawnPair);
        }
        Set(spawner, "items", list);
    }

    /// <summary>
    /// Copies the object with its components and children, as Unity's Instantiate does.
    /// </summary>
    static GameObject Instantiate(GameObject original) { return UnityEngine.Object.Instantiate(original); }
}
