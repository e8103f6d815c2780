// The scenes the game loads, each a builder registered under its scene name: it makes the objects,
// components and inspector references that the game's code expects, as the scene file would.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Scenes
{
    public static void Register()
    {
        SceneManager.builders.Clear();
        SceneManager.builders[GameManager.ROOT_SCENE] = MainMenu;
    }

    /// <summary>Makes an object under a parent, with components of the given types.</summary>
    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        GameObject g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        foreach (Type t in components) g.AddComponent(t);
        return g;
    }
}
