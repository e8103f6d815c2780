// Stand-in for Unity's scene manager: a scene is a builder registered by the start program under
// the scene's name; loading one calls it and wakes what it built.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name;
        public bool isLoaded { get { return name != null && SceneManager.loaded.Contains(name); } }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        /// <summary>The builders, by scene name; the start program registers them.</summary>
        public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static string activeName;
        /// <summary>Unity sends OnLevelWasLoaded for every load but the session's first scene.</summary>
        internal static bool firstLoaded;
        internal static readonly List<string> loaded = new List<string>();
        static readonly List<string> names = new List<string>();

        public static Scene GetActiveScene() { return new Scene { name = activeName }; }
        public static int sceneCount { get { return loaded.Count; } }
        public static Scene GetSceneAt(int index) { return new Scene { name = loaded[index] }; }

        public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
        public static void LoadScene(string name, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject g in Engine.objects.Where(o => !o.persistent && o.transform.parent == null).ToList()) Engine.DestroyNow(g);
                loaded.Clear();
                activeName = name;
                Time.levelLoadTime = Time.time;
            }
            loaded.Add(name);
            if (!names.Contains(name)) names.Add(name);
            Engine.buildingScene = name;
            try { build(); } finally { Engine.FinishBuild(); }
            if (mode == LoadSceneMode.Single && firstLoaded) Engine.Broadcast("OnLevelWasLoaded", names.IndexOf(name));
            firstLoaded = true;
        }

        public static bool UnloadScene(string name)
        {
            if (!loaded.Remove(name)) return false;
            foreach (GameObject g in Engine.objects.Where(o => o.sceneName == name && !o.persistent && o.transform.parent == null).ToList()) Engine.DestroyNow(g);
            return true;
        }
    }
}
