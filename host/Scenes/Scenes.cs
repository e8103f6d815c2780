// The scenes the game loads, each a builder registered under its scene name: it makes the objects,
// components and inspector references that the game's code expects, as the scene file would.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.builders.Clear();
        SceneManager.builders[GameManager.ROOT_SCENE] = MainMenu;
        SceneManager.builders[PocketArcade.PAConstants.KEY_SHOP_SCENE] = ShopScene;
        SceneManager.builders["gs_ufo_catcher"] = () => Crane("gs_ufo_catcher", false);
        SceneManager.builders["gs_food_crane"] = () => Crane("gs_food_crane", true);
        SceneManager.builders["gs_coin_pusher"] = CoinPusher;
        SceneManager.builders["gs_prize_wall"] = PrizeWall;
        SceneManager.builders["gs_hoop_hero"] = Hoop;
        SceneManager.builders[DEMO_SCENE] = Demo;
        SceneManager.builders["Two"] = () => Make("Two");
    }

    /// <summary>Makes an object under a parent, with components of the given types.</summary>
    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    /// <summary>A UI object: a RectTransform of the given size.</summary>
    public static RectTransform UI(string name, Transform parent, float width = 100, float height = 100)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent, false);
        RectTransform rt = (RectTransform)g.transform;
        rt.sizeDelta = new Vector2(width, height);
        return rt;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = UI(name, parent).gameObject.AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        Button button = UI(name, parent).gameObject.AddComponent<Button>();
        button.targetGraphic = button.gameObject.AddComponent<Image>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A modal, hidden until shown, whose animator's clips end its showing and hiding.</summary>
    public static T Modal<T>(string name, Transform parent) where T : BaseModal
    {
        RectTransform rt = UI(name, parent);
        rt.gameObject.AddComponent<Animator>().Clip("Show", 0.25f, "OnShowAnimation").Clip("Hide", 0.25f, "OnHideAnimation");
        T modal = rt.gameObject.AddComponent<T>();
        rt.gameObject.SetActive(false);
        return modal;
    }

    /// <summary>A Localizer relabelling the given texts by their keys.</summary>
    public static Localizer Localize(GameObject g, params (Text text, string key)[] pairs)
    {
        Localizer localizer = g.AddComponent<Localizer>();
        localizer.localizationPairs = new List<Localizer.LocaliziationPair>();
        foreach (var p in pairs) localizer.localizationPairs.Add(new Localizer.LocaliziationPair { localizedText = p.text, key = p.key });
        return localizer;
    }

    /// <summary>A prefab: an inactive object that Instantiate copies.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject g = new GameObject(name, typeof(RectTransform));
        Engine.MakePrefab(g);
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }

    public static Sprite Art(string name) { return new Sprite { name = name }; }
}
