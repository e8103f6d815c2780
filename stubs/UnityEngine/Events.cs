// Stand-in for UnityEngine.Events: persistent and runtime listeners are one list.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEventBase { }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public int GetPersistentEventCount() { return listeners.Count; }
        public Object GetPersistentTarget(int index) { return listeners[index].Target as Object; }
        public string GetPersistentMethodName(int index) { return listeners[index].Method.Name; }
        /// <summary>
        /// A listener that throws is logged here and the later listeners still run; in Unity the
        /// exception leaves Invoke and the rest are skipped.
        /// </summary>
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) { try { a(); } catch (Exception e) { Debug.LogException(e); } } }
    }

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();
        public void AddListener(UnityAction<T0, T1> call) { listeners.Add(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in listeners.ToArray()) { try { a(arg0, arg1); } catch (Exception e) { Debug.LogException(e); } } }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> a in listeners.ToArray()) { try { a(arg); } catch (Exception e) { Debug.LogException(e); } } }
    }
}
