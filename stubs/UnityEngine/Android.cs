// Stand-in for Android's Java side and the ad network behind it (a device and ad services, not
// rebuilt). A rewarded video completes by calling its reward listener's ShowVideoComplete on the
// next frame, unless a test sets VideoFails (then the failure listener is called); interstitials,
// banners, toasts, pay and exit are printed.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
        /// <summary>The Java side calls a proxy's method by its name.</summary>
        public void Invoke(string method) { GetType().GetMethod(method).Invoke(this, null); }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string method, params object[] args) { Console.WriteLine("android: " + className + "." + method + "(" + string.Join(", ", args) + ")"); }
        public T Call<T>(string method, params object[] args) { Call(method, args); return default(T); }
        public T GetStatic<T>(string field) { return (T)(object)new AndroidJavaObject(className + "." + field); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>Makes rewarded videos fail; only a test's own call sets it.</summary>
        public static bool VideoFails;

        public AndroidJavaClass(string className) : base(className) { }

        public void CallStatic(string method, params object[] args)
        {
            if (method == "post_show_video" && args.Length > 0 && args[0] is AndroidJavaProxy reward)
            {
                AndroidJavaProxy failed = args.Length > 2 ? args[1] as AndroidJavaProxy : null;
                Engine.Later(() =>
                {
                    if (!VideoFails) reward.Invoke("ShowVideoComplete");
                    else failed?.Invoke("ShowVideoComplete");
                });
            }
            Console.WriteLine("android: " + className + "." + method + "(" + string.Join(", ", args.Select(a => a is AndroidJavaProxy p ? p.javaInterface : a)) + ")");
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            CallStatic(method, args);
            if (typeof(T) == typeof(bool)) return (T)(object)true;
            return default(T);
        }
    }
}
