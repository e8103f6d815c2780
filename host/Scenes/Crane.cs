// The claw crane ("gs_ufo_catcher") and the food crane ("gs_food_crane"): the machine, its claw,
// the items and their chute, the button, the power-ups and the scene's UI.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lanretor.Recycler;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Sets a [SerializeField] field, as the scene file would.</summary>
    static void Set(object target, string field, object value)
    {
        // The search climbs from the runtime type through its base types, because DeclaredOnly
        // sees only fields declared on each type, and a base class's private field is found only
        // on that base; with no match, ArgumentException carries the field name.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            // When several types in the chain declare the same name, the most derived one's field
            // is set.
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new ArgumentException(field);
    }

    /// <summary>
    /// An empty child placed at the given local position.
    /// </summary>
    static Transform Point(string name, Transform parent, float x, float y, float z)
    {
        Transform t = Make(name, parent).transform;
        t.localPosition = new Vector3(x, y, z);
        return t;
    }

    /// <summary>An item prefab: a body on the Prize or Coin layer with its key and value.</summary>
    static CraneItem CraneItemPrefab(string key, bool isPrize, int coinValue)
    {
        // The item's layer is Prize or Coin by isPrize, and key, isPrize and coinValue are set on
        // its CraneItem.
        GameObject prefab = new GameObject(key);
        Engine.MakePrefab(prefab);
        prefab.layer = LayerMask.NameToLayer(isPrize ? "Prize" : "Coin");
        prefab.AddComponent<Rigidbody>();
        prefab.AddComponent<BoxCollider>();
        prefab.AddComponent<MeshRenderer>();
        CraneItem item = prefab.AddComponent<CraneItem>();
        item.key = key;
        item.isPrize = isPrize;
        item.coinValue = coinValue;
        return item;
    }

    /// <summary>
    /// Each named method becomes an event one second into the "Entry" clip; with no names the
    /// animator gets no events.
    /// </summary>
    static GameObject EffectPrefab(string name, params string[] events)
    {
        GameObject prefab = new GameObject(name);
        Engine.MakePrefab(prefab);
        prefab.AddComponent<ParticleSystem>();
        Animator animator = prefab.AddComponent<Animator>();
        foreach (string method in events) animator.Clip("Entry", 1f, method);
        return prefab;
    }

    static void Crane(string key, bool food)
    {
        GameObject root = Make(key);
        // food picks FoodCraneManager and the FoodCrane machine id, otherwise CraneManager and
        // CraneGame.
        CraneManager manager = food ? root.AddComponent<FoodCraneManager>() : root.AddComponent<CraneManager>();
        manager.dataCollector = Make("DataCollector", root.transform).AddComponent<MachineDataCollector>();
        manager.dataCollector.gameMachine = food ? GameMachine.FoodCrane : GameMachine.CraneGame;
        Camera camera = Make("Camera", root.transform).AddComponent<Camera>();
        camera.tag = "MainCamera";
        ObjectRecycler recycler = Make("Recycler", root.transform).AddComponent<ObjectRecycler>();
        recycler.pools.Add(new ObjectRecycler.Pool { key = "prize_particles", prefab = EffectPrefab("PrizeParticles") });
        recycler.pools.Add(new ObjectRecycler.Pool { key = "splash_particles", prefab = EffectPrefab("SplashParticles") });

        Transform items = Make("Items", root.transform).transform;
        CraneSpawner spawner = Make("Spawner", root.transform).AddComponent<CraneSpawner>();
        spawner.itemParent = items;
        // The spawn area lies between local points (-3, 0.5, -2) and (2, 1, 3) under the spawner.
        spawner.spawnArea = new SpawnArea { minSpawn = Point("Min", spawner.transform, -3, 0.5f, -2), maxSpawn = Point("Max", spawner.transform, 2, 1, 3) };
        string source = food ? "food_crane" : "ufo_catcher";
        // The prefab list holds each prize key for the source with coin value 0, then Coin worth
        // 5, then SushiCoin worth 10 for food or CoinCoinMoon worth 20; three prize keys give five
        // prefabs.
        spawner.itemPrefabs = PrizeKeys[source].Select(prize => CraneItemPrefab(prize, true, 0))
            .Append(CraneItemPrefab("Coin", false, 5)).Append(food ? CraneItemPrefab("SushiCoin", false, 10) : CraneItemPrefab("CoinCoinMoon", false, 20)).ToList();
        // Eight items are spawned at the start.
        spawner.initialCount = 8;
        manager.craneSpawner = spawner;

        // The claw is built first so the machine and the input managers can be given it.
        PhysicsClawMotorFaked claw = BuildClaw(root.transform, manager, items);
        CraneMachine machine = Make("Machine", root.transform).AddComponent<CraneMachine>();
        machine.manager = manager;
        machine.claw = claw;
        manager.craneMachine = machine;
        manager.particleManager = Make("Particles", root.transform).AddComponent<CraneParticleManager>();

        CraneCollector chute = Make("Chute", root.transform, typeof(BoxCollider)).AddComponent<CraneCollector>();
        // The chute and the collected point share (3, 0, -3), the earn position is one unit above,
        // and the claw's drop marker uses the same x and z.
        chute.transform.localPosition = new Vector3(3, 0, -3);
        chute.manager = manager;
        manager.collectArea = chute;
        manager.collectedPoint = Point("CollectedPoint", root.transform, 3, 0, -3);
        manager.earnPosition = Point("EarnPosition", root.transform, 3, 1, -3);
        manager.earnPrefab = EffectPrefab("Earn");
        manager.collectedEffect = EffectPrefab("CollectedEffect");
        // The effect prefab's CollectedEffect is wired to the particle system EffectPrefab put on
        // it.
        CollectedEffect collected = manager.collectedEffect.AddComponent<CollectedEffect>();
        collected.particles = manager.collectedEffect.GetComponent<ParticleSystem>();
        // Clip returns the animator, so both events go on "Entry": AnimateParticles at 0.1 s and
        // DidFinishAnimation at 1 s.
        manager.collectedEffect.GetComponent<Animator>().Clip("Entry", 0.1f, "AnimateParticles").Clip("Entry", 1f, "DidFinishAnimation");
        manager.coinParticleEffect = EffectPrefab("CoinParticles");
        GameObject bomb = new GameObject("Bomb");
        Engine.MakePrefab(bomb);
        // The bomb prefab's startTime is 1 s.
        bomb.AddComponent<Bomb>().startTime = 1f;
        manager.bombPrefab = bomb;

        RectTransform ui = UI("UI", root.transform, 1080, 1920);
        ui.gameObject.AddComponent<Canvas>();
        manager.uiCanvas = ui;
        CoinPanel coinPanel = BuildCoinPanel("CoinPanel", ui);
        coinPanel.tag = "CoinPanel";
        BuildParticleRewarder(ui, coinPanel);
        manager.coinBannerPrefab = CoinBannerPrefab();
        manager.coinBannerSpendTarget = UI("CoinBannerTarget", ui);
        // The help text follows the controls: a stick for the food crane, holding the button for
        // the claw crane.
        manager.helpPanel = Label("Help", ui, food ? "Steer with the stick, press to grab" : "Hold to move forward, then right; press to grab").gameObject;

        CraneButton button = Button("CraneButton", ui, null).gameObject.AddComponent<CraneButton>();
        // CraneButton is given the Button on its own object.
        button.button = button.GetComponent<Button>();
        button.label = Label("Label", button.transform);
        button.craneMachine = machine;
        manager.button = button;
        Button("ShopButton", ui, manager.LoadShop);
        Button("BackButton", ui, manager.BackToMenu);

        PowerupMenu menu = UI("PowerupMenu", ui).gameObject.AddComponent<PowerupMenu>();
        menu.manager = manager;
        // The menu's button calls TogglePowerup.
        menu.button = Button("Button", menu.transform, menu.TogglePowerup);
        menu.menu = UI("Menu", menu.transform).gameObject;
        // Three power-ups, each with a button in the menu, a count label and a click that calls
        // its own UsePowerup.
        foreach (PowerupType type in new[] { PowerupType.UC_InstaPrize, PowerupType.UC_Magnet, PowerupType.UC_Bomb })
        {
            Button powerupButton = Button(type.ToString(), menu.menu.transform, null);
            CranePowerup powerup = powerupButton.gameObject.AddComponent<CranePowerup>();
            powerup.powerupType = type;
            powerup.manager = manager;
            powerup.countText = Label("Count", powerupButton.transform);
            powerupButton.onClick.AddListener(powerup.UsePowerup);
        }
        // The menu is built while active and then hidden, so it starts closed.
        menu.menu.SetActive(false);
        manager.powerupMenu = menu;

        CraneInstaprizePowerup instaprize = UI("Instaprize", ui).gameObject.AddComponent<CraneInstaprizePowerup>();
        instaprize.gameObject.AddComponent<AudioSource>();
        instaprize.manager = manager;
        // Tapping the touch layer calls SelectItem.
        instaprize.touchLayer = Button("TouchLayer", instaprize.transform, instaprize.SelectItem).gameObject;
        instaprize.textLayer = Label("Text", instaprize.transform, "Tap a prize").gameObject;
        instaprize.instraDropPoint = Point("InstaDropPoint", root.transform, 3, 2, -3);
        // Both curves run over time 0 to 1: hide shrinks scale from 1 to 0.01, show grows it from
        // 0.01 to 1; halfway, hide gives 0.505.
        instaprize.scaleHideAnimation = AnimationCurve.Linear(0, 1, 1, 0.01f);
        instaprize.scaleShowAnimation = AnimationCurve.Linear(0, 0.01f, 1, 1);
        instaprize.abducter = Make("Abducter", root.transform);
        instaprize.particles = instaprize.abducter.AddComponent<ParticleSystem>();
        instaprize.particleEffectShrink = EffectPrefab("ShrinkParticles");
        instaprize.particleEffectSpawn = EffectPrefab("SpawnParticles");
        manager.instaprize = instaprize;

        // The food crane is steered by a joystick, turns the camera with CameraLookAt and has a
        // conveyor belt; the claw crane only gets its input manager with the claw.
        if (food)
        {
            FoodInputManager input = Make("InputManager", root.transform).AddComponent<FoodInputManager>();
            input.claw = claw;
            input.joystick = UI("Joystick", ui).gameObject.AddComponent<Joystick>();
            input.lookAt = camera.gameObject.AddComponent<CameraLookAt>();
            machine.inputManager = input;
            Make("Belt", root.transform, typeof(BoxCollider)).AddComponent<ConveyorBelt>();
        }
        else
        {
            UFOInputManager input = Make("InputManager", root.transform).AddComponent<UFOInputManager>();
            input.claw = claw;
            machine.inputManager = input;
        }
    }

    /// <summary>The +N/-N coin label, whose clip removes it.</summary>
    static GameObject CoinBannerPrefab()
    {
        // Each of the four triggers, Spend, Earn, EarnBig and SpendBig, plays a 1 s clip ending in
        // DidFinishAnimation.
        GameObject banner = Prefab("CoinBanner");
        CoinBanner coinBanner = banner.AddComponent<CoinBanner>();
        coinBanner.text = Label("Text", banner.transform);
        coinBanner.animator = banner.AddComponent<Animator>();
        foreach (string trigger in new[] { "Spend", "Earn", "EarnBig", "SpendBig" }) coinBanner.animator.Clip(trigger, 1f, "DidFinishAnimation");
        return banner;
    }

    /// <summary>The claw: its arm with two fingers, the bounds it moves in, the drop and start points, the magnet.</summary>
    static PhysicsClawMotorFaked BuildClaw(Transform root, CraneManager manager, Transform items)
    {
        GameObject clawObject = Make("Claw", root);
        PhysicsClawMotorFaked claw = clawObject.AddComponent<PhysicsClawMotorFaked>();
        // The arm starts at (-3, 5, -3), the same point as the start marker and the minimum bound.
        Transform arm = Point("Arm", clawObject.transform, -3, 5, -3);
        claw.armObj = arm.gameObject;
        claw.clawCenter = Point("Center", arm, 0, -0.5f, 0);
        claw.rayStart = claw.clawCenter;
        claw.clawBody = arm.gameObject.AddComponent<Rigidbody>();
        claw.maxHeight = Point("MaxHeight", clawObject.transform, 0, 5, 0);
        claw.minHeight = Point("MinHeight", clawObject.transform, 0, 1, 0);
        // The bounds at height 5 span x -3 to 2 and z -3 to 3; these non-public fields are set by
        // name through Set.
        Set(claw, "minBounds", Point("MinBounds", clawObject.transform, -3, 5, -3));
        Set(claw, "maxBounds", Point("MaxBounds", clawObject.transform, 2, 5, 3));
        Set(claw, "dropMarker", Point("DropMarker", clawObject.transform, 3, 5, -3));
        Set(claw, "startMarker", Point("StartMarker", clawObject.transform, -3, 5, -3));
        // Raise and lower take 1 s each, with moving speed 3 and fast speed 6, all set through
        // Set.
        Set(claw, "raiseDuration", 1f);
        Set(claw, "lowerDuration", 1f);
        Set(claw, "movingSpeed", 3f);
        Set(claw, "fastMovingSpeed", 6f);
        claw.closeDuration = 0.5f;
        claw.openDuration = 0.5f;
        claw.fastOpenDuration = 0.2f;
        claw.grabTriggerDuration = 0.3f;
        // Linear curves map time 0 to 1 onto 0 to 1.
        claw.upCurve = AnimationCurve.Linear(0, 0, 1, 1);
        claw.downCurve = AnimationCurve.Linear(0, 0, 1, 1);
        claw.itemParent = items;
        claw.clawHinges = new HingeJoint[2];
        claw.grabColliders = new List<Collider>();
        // The same loop fills both arrays, so clawHinges[i] and grabColliders[i] always belong to
        // finger i.
        for (int i = 0; i < 2; i++)
        {
            GameObject finger = Make("Finger" + i, arm, typeof(BoxCollider), typeof(CollisionForwarder));
            // The fingers go on the ClawArm layer.
            finger.layer = LayerMask.NameToLayer("ClawArm");
            claw.clawHinges[i] = finger.AddComponent<HingeJoint>();
            claw.grabColliders.Add(finger.GetComponent<Collider>());
        }
        // The magnet is a child of the arm with a sphere collider, its own CraneMagnet and
        // particles.
        claw.magnetParent = Make("Magnet", arm, typeof(SphereCollider));
        claw.magnet = claw.magnetParent.AddComponent<CraneMagnet>();
        claw.magnet.manager = manager;
        claw.magnet.particles = claw.magnetParent.AddComponent<ParticleSystem>();
        claw.pickUpParticle = arm.gameObject.AddComponent<ParticleSystem>();
        claw.ufo = Make("UFO", arm).AddComponent<UFO>();
        claw.ufo.ufoLight = claw.ufo.gameObject.AddComponent<Light>();
        claw.grabPlayer = Make("GrabPlayer", clawObject.transform).AddComponent<CraneGrabPlayer>();
        claw.grabPlayer.animator = claw.grabPlayer.gameObject.AddComponent<Animator>();
        // Five separate AudioSources on the claw object, so each sound field gets a source of its
        // own.
        claw.movingAudio = clawObject.AddComponent<AudioSource>();
        claw.grabAudio = clawObject.AddComponent<AudioSource>();
        claw.magnetAudio = clawObject.AddComponent<AudioSource>();
        claw.openAudio = clawObject.AddComponent<AudioSource>();
        claw.laserAudio = clawObject.AddComponent<AudioSource>();
        return claw;
    }
}
