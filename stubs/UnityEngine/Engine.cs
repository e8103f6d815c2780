// Stand-in for the Unity engine's player loop (not the engine): it delivers the lifecycle messages
// in Unity's order, runs coroutines and invokes, and destroys objects at the end of a frame. The
// start program (host/) drives it with Step; an exception in a message is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    /// <summary>
    /// Here it derives from WaitForSeconds, so Advance waits on the scaled Time.time and
    /// Time.timeScale stretches or halts the wait; Unity's WaitForSecondsRealtime counts unscaled
    /// real time and is not a WaitForSeconds.
    /// </summary>
    public class WaitForSecondsRealtime : WaitForSeconds { public WaitForSecondsRealtime(float seconds) : base(seconds) { } }
    public class WaitUntil : YieldInstruction { internal Func<bool> predicate; public WaitUntil(Func<bool> predicate) { this.predicate = predicate; } }
    public class WaitWhile : YieldInstruction { internal Func<bool> predicate; public WaitWhile(Func<bool> predicate) { this.predicate = predicate; } }

    public sealed class Coroutine : YieldInstruction
    {
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator root;
        internal string method;
        internal bool stopped, done, endOfFrame, fixedStep;
        internal float waitUntil;
        internal Func<bool> waitFor;
        internal Coroutine waitOn;
        internal MonoBehaviour owner;
    }

    public static class Engine
    {
        internal class Invocation { public string method; public float at; public float repeat; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static string buildingScene;
        static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static float fixedAccumulator;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static List<Action> later = new List<Action>();

        /// <summary>Runs an action at the start of the next frame, as an SDK's callback arrives.</summary>
        public static void Later(Action action) { later.Add(action); }

        static List<(float at, GameObject owner, Action action)> timed = new List<(float, GameObject, Action)>();

        /// <summary>Runs an action after some seconds, unless its object is gone or inactive by then.</summary>
        public static void After(float seconds, GameObject owner, Action action) { timed.Add((Time.time + seconds, owner, action)); }

        /// <summary>Keeps an object out of the scene as a prefab: inactive, while its copies start active.</summary>
        public static void MakePrefab(GameObject g) { g.SetActive(false); g.prefab = true; }

        /// <summary>The length of one frame that Step runs.</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>Destroys every object, persistent ones included, and starts the clock again.</summary>
        public static void Reset()
        {
            // An OnDisable or OnDestroy may make new objects (a singleton's Instance); they go too.
            for (int i = 0; i < 5 && objects.Count > 0; i++)
                foreach (GameObject g in objects.ToList()) DestroyNow(g);
            objects.Clear(); pendingAwake.Clear(); toDestroy.Clear(); later.Clear(); timed.Clear();
            Time.time = 0; Time.levelLoadTime = 0; Time.frameCount = 0; Time.timeScale = 1; fixedAccumulator = 0;
            SceneManagement.SceneManager.activeName = null;
            SceneManagement.SceneManager.firstLoaded = false;
        }

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message on a component, if it has one; an exception is logged, as Unity does.</summary>
        internal static object Send(Component c, string name, object[] args = null) { return Invoke(c, Find(c.GetType(), name), args); }

        static object Invoke(Component c, MethodInfo m, object[] args)
        {
            if (m == null) return null;
            string name = m.Name;
            ParameterInfo[] ps = m.GetParameters();
            object[] call = ps.Select((p, i) => args != null && i < args.Length ? args[i] : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            try
            {
                object result = m.Invoke(c, call);
                if (result is IEnumerator e && name != "StartCoroutine" && m.ReturnType == typeof(IEnumerator) && IsMessage(name)) StartCoroutine((MonoBehaviour)c, e);
                return result;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
            catch (Exception ex) { Debug.LogException(ex); }
            return null;
        }

        static bool IsMessage(string name) { return name == "Start" || name.StartsWith("On"); }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (buildingScene != null || !c.gameObject.activeInHierarchy) { pendingAwake.Add(mb); return; }
            Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled_ && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        /// <summary>Wakes the scene's objects once the scene builder has set them up, as a scene load does.</summary>
        public static void FinishBuild()
        {
            buildingScene = null;
            foreach (MonoBehaviour mb in pendingAwake.ToList())
                if (mb.gameObject.activeInHierarchy) { pendingAwake.Remove(mb); Wake(mb); }
        }

        internal static void Enable(GameObject g)
        {
            foreach (Transform t in g.transform.SelfAndDescendants())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (buildingScene != null) continue;
                    if (!mb.awoken) { pendingAwake.Remove(mb); Wake(mb); }
                    else if (mb.enabled_) Send(mb, "OnEnable");
                }
            }
        }

        internal static void Disable(GameObject g)
        {
            foreach (Transform t in g.transform.SelfAndDescendants())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    mb.StopAllCoroutines();
                    if (mb.awoken && mb.enabled_) Send(mb, "OnDisable");
                }
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            toDestroy.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (Transform t in g.transform.SelfAndDescendants().Reverse())
                {
                    GameObject go = t.gameObject;
                    if (go.destroyed) continue;
                    bool active = go.activeInHierarchy;
                    foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                    {
                        mb.StopAllCoroutines();
                        if (active && mb.awoken && mb.enabled_) Send(mb, "OnDisable");
                        if (mb.awoken) Send(mb, "OnDestroy");
                    }
                    foreach (Component c in go.components) c.destroyed = true;
                    go.destroyed = true;
                    objects.Remove(go);
                }
                g.transform.parent_?.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    if (mb.gameObject.activeInHierarchy && mb.awoken && mb.enabled_) Send(mb, "OnDisable");
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        /// <summary>Copies an object, and for a GameObject its children and components, pointing references inside the copy at the copy.</summary>
        internal static Object Clone(Object original, Transform parent)
        {
            // The copy of a ScriptableObject here is shallow, so its arrays, lists and other
            // reference fields are the same objects as the original's; Unity's Instantiate copies
            // the serialized data into new ones.
            if (original is ScriptableObject so) { Object copy = (Object)MemberwiseCloneOf(so); copy.name = so.name + "(Clone)"; return copy; }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            string saved = buildingScene;
            buildingScene = buildingScene ?? "";
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            if (source.prefab) root.activeSelf_ = true;
            buildingScene = saved;
            foreach (GameObject g in map.Values.OfType<GameObject>())
                foreach (Component c in g.components) Remap(c, map);
            root.transform.parent_ = null;
            if (parent != null) { root.transform.parent_ = parent; parent.children.Add(root.transform); }
            if (saved == null)
            {
                foreach (GameObject g in map.Values.OfType<GameObject>())
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>())
                        if (g.activeInHierarchy) { pendingAwake.Remove(mb); Wake(mb); }
            }
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf_ = src.activeSelf_ };
            g.sceneName = SceneManagement.SceneManager.activeName;
            objects.Remove(g); objects.Add(g);
            g.components.Clear();
            map[src] = g;
            foreach (Component c in src.components)
            {
                // MemberwiseClone carries every field into the copy, private and [NonSerialized]
                // ones included, and Remap then rewrites them; Unity's Instantiate copies only
                // serialized fields and gives the rest their initial values.
                Component copy = (Component)MemberwiseCloneOf(c);
                copy.gameObject = g;
                if (copy is MonoBehaviour mb) { mb.awoken = false; mb.started = false; mb.routines = new List<Coroutine>(); mb.invokes = new List<Invocation>(); pendingAwake.Add(mb); }
                if (copy is Transform t) { g.transform = t; t.children = new List<Transform>(); }
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.parent_ = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }

        static object MemberwiseCloneOf(object o)
        {
            return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
        }

        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "parent_" || f.Name == "children" || f.Name == "routines" || f.Name == "invokes" || f.Name == "<gameObject>k__BackingField") continue;
                    f.SetValue(c, Copy(f.GetValue(c), map, 0));
                }
            }
        }

        /// <summary>
        /// Copies a serialized value as Unity's Instantiate does: references to objects inside the
        /// copied hierarchy (and listeners on them) point at the copies, serializable data is copied.
        /// </summary>
        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || depth > 8) return v;
            if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
            if (v is Delegate d)
            {
                // A delegate on a copied object is rebound to the copy, so listeners added at
                // runtime to a UnityEvent survive copying here; Unity's Instantiate keeps only the
                // persistent listeners set in the editor.
                if (d.Target != null && map.TryGetValue(d.Target, out object target)) return Delegate.CreateDelegate(d.GetType(), target, d.Method);
                return v;
            }
            Type type = v.GetType();
            if (v is string || type.IsPrimitive || type.IsEnum || type.IsValueType) return v;
            if (v is Array a)
            {
                Array n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Copy(n.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList l && type.IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(type);
                foreach (object e in l) n.Add(Copy(e, map, depth + 1));
                return n;
            }
            if (!type.IsSerializable) return v;
            object copy = MemberwiseCloneOf(v);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, Copy(f.GetValue(copy), map, depth + 1));
            return copy;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { root = routine, owner = owner };
            co.stack.Push(routine);
            owner.routines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.stopped && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.stopped = true; break; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is Coroutine other) { co.waitOn = other; return; }
                if (y is WaitForSeconds w) { co.waitUntil = Time.time + w.seconds; return; }
                if (y is WaitUntil wu) { co.waitFor = wu.predicate; return; }
                if (y is WaitWhile ww) { co.waitFor = () => !ww.predicate(); return; }
                if (y is WaitForEndOfFrame) { co.endOfFrame = true; return; }
                if (y is WaitForFixedUpdate) { co.fixedStep = true; return; }
                return;
            }
            co.done = true;
        }

        static bool Ready(Coroutine co)
        {
            if (co.waitOn != null) { if (!co.waitOn.done && !co.waitOn.stopped) return false; co.waitOn = null; }
            if (co.waitFor != null) { if (!co.waitFor()) return false; co.waitFor = null; }
            return Time.time >= co.waitUntil;
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())
                .Where(mb => mb.awoken && mb.enabled_ && !mb.destroyed);
        }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, invokes and coroutines, LateUpdate, end of frame.</summary>
        public static void Step()
        {
            float dt = FrameTime * Time.timeScale;
            Time.deltaTime = dt;
            Time.unscaledDeltaTime = FrameTime;
            Time.time += dt;
            Time.unscaledTime += FrameTime;
            // Each Step adds FrameTime here, so realtimeSinceStartup and unscaledTime are
            // simulated time; in Unity they follow the wall clock.
            Time.realtimeSinceStartup += FrameTime;
            Time.frameCount++;
            List<Action> due = later; later = new List<Action>();
            foreach (Action a in due) { try { a(); } catch (Exception ex) { Debug.LogException(ex); } }
            foreach (MonoBehaviour mb in Live().Where(m => !m.started).ToList()) { mb.started = true; Send(mb, "Start"); }
            fixedAccumulator += dt;
            while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Live()) Send(mb, "FixedUpdate");
                RunCoroutines(false, true);
            }
            foreach (MonoBehaviour mb in Live()) if (mb.started) Send(mb, "Update");
            foreach (MonoBehaviour mb in Live().ToList())
            {
                foreach (Invocation inv in mb.invokes.ToList())
                {
                    if (Time.time < inv.at || !mb.invokes.Contains(inv)) continue;
                    if (inv.repeat < 0) mb.invokes.Remove(inv); else inv.at += Math.Max(inv.repeat, dt);
                    Send(mb, inv.method);
                }
            }
            RunCoroutines(false);
            foreach (var t in timed.Where(t => Time.time >= t.at).ToList())
            {
                timed.Remove(t);
                if (t.owner != null && t.owner.activeInHierarchy) t.action();
            }
            foreach (MonoBehaviour mb in Live()) if (mb.started) Send(mb, "LateUpdate");
            RunCoroutines(true);
            foreach (var d in toDestroy.Where(d => Time.time >= d.at).ToList()) { toDestroy.Remove(d); DestroyNow(d.obj); }
        }

        static void RunCoroutines(bool endOfFrame, bool fixedStep = false)
        {
            foreach (GameObject g in objects.ToList())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    mb.routines.RemoveAll(c => c.stopped || c.done);
                    foreach (Coroutine co in mb.routines.ToList())
                    {
                        if (co.endOfFrame != endOfFrame || co.fixedStep != fixedStep || !g.activeInHierarchy || !Ready(co)) continue;
                        co.endOfFrame = false;
                        co.fixedStep = false;
                        Advance(co);
                    }
                }
            }
        }

        /// <summary>Sends a message with arguments to every live behaviour, as Unity does for application events.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Live().ToList()) Send(mb, message, args);
        }

        /// <summary>Calls a named method on the components of an object, as an animation event or a physics contact does.
        /// Only a method whose required parameters are no more than the arguments given is called;
        /// one that needs more is refused, and that is printed.</summary>
        public static bool Call(GameObject g, string method, params object[] args)
        {
            bool found = false;
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (Find(mb.GetType(), method) == null) continue;
                found = true;
                MethodInfo fits = null;
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour) && fits == null; t = t.BaseType)
                    fits = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Count(p => !p.IsOptional) <= args.Length);
                if (fits != null) Invoke(mb, fits, args);
                else Console.WriteLine("refused: " + mb.GetType().Name + "." + method + " takes more arguments than " + args.Length);
            }
            return found;
        }
    }
}
