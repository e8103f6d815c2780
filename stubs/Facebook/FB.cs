// Stand-in for the Facebook SDK (a sign-in service, not rebuilt). Init calls back on the next frame.
// A login succeeds for the user that the setting ARCADE_FB_USER names ("id" or "id:Full Name") and
// is cancelled when none is set. Graph calls answer from the same kind of settings: ARCADE_FB_FRIENDS
// and ARCADE_FB_INVITABLE ("id:Name,id:Name"); a picture is a blank texture. As the SDK keeps its
// token on the device, the signed-in user is kept in the data folder: written at login, removed at
// LogOut and read back by Init.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }
    public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
    public interface IGraphResult : IResult { Texture2D Texture { get; } IList<object> ResultList { get; } }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
        public AccessToken AccessToken { get; set; }
        public Texture2D Texture { get; set; }
        public IList<object> ResultList { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
        public IEnumerable<string> Permissions { get; internal set; }
        public DateTime ExpirationTime { get; internal set; }
    }

    public static class Utilities
    {
        public static bool TryGetValue<T>(IDictionary<string, object> dictionary, string key, out T value)
        {
            if (dictionary != null && dictionary.TryGetValue(key, out object o) && o is T t) { value = t; return true; }
            value = default(T);
            return false;
        }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>The pairs (id, name) that a setting lists.</summary>
        internal static List<KeyValuePair<string, string>> Users(string setting)
        {
            string value = Environment.GetEnvironmentVariable(setting);
            if (string.IsNullOrEmpty(value)) return new List<KeyValuePair<string, string>>();
            return value.Split(',').Select(u => u.Split(new[] { ':' }, 2)).Select(p => new KeyValuePair<string, string>(p[0].Trim(), p.Length > 1 ? p[1] : "User " + p[0].Trim())).ToList();
        }
        /// <summary>The signed-in user's Facebook friends.</summary>
        public static List<KeyValuePair<string, string>> Friends() { return Users("ARCADE_FB_FRIENDS"); }
        /// <summary>The name the settings give a Facebook id.</summary>
        public static string NameOf(string id)
        {
            return Users("ARCADE_FB_USER").Concat(Friends()).Where(u => u.Key == id).Select(u => u.Value).FirstOrDefault() ?? "User " + id;
        }

        static string SessionFile { get { return Path.Combine(Application.persistentDataPath, "facebook_session"); } }

        /// <summary>A new start of the app: not initialized, and no session until Init reads the one kept on the device.</summary>
        public static void AppStarted() { IsInitialized = false; AccessToken.CurrentAccessToken = null; }

        /// <summary>
        /// onHideUnity is never called here; the SDK calls it when its own UI hides or shows the
        /// game.
        /// </summary>
        public static void Init(InitDelegate onInit, HideUnityDelegate onHideUnity = null)
        {
            Engine.Later(() =>
            {
                IsInitialized = true;
                if (File.Exists(SessionFile))
                {
                    string[] kept = File.ReadAllLines(SessionFile);
                    AccessToken.CurrentAccessToken = new AccessToken { UserId = kept[0], TokenString = "fb-token-" + kept[0], Permissions = kept[1].Split(',').ToList(), ExpirationTime = DateTime.Now.AddDays(60) };
                }
                onInit?.Invoke();
            });
        }
        /// <summary>
        /// Does nothing here; the SDK's ActivateApp logs an app activation event for Facebook's app
        /// analytics.
        /// </summary>
        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(permissions, callback); }
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) { LogIn(permissions, callback); }

        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Engine.Later(() =>
            {
                var user = Users("ARCADE_FB_USER").FirstOrDefault();
                Result r = new Result();
                if (user.Key == null) { r.Cancelled = true; r.RawResult = "{\"cancelled\":true}"; }
                else
                {
                    IEnumerable<string> granted = AccessToken.CurrentAccessToken?.Permissions ?? new string[0];
                    AccessToken.CurrentAccessToken = new AccessToken
                    {
                        UserId = user.Key, TokenString = "fb-token-" + user.Key, Permissions = granted.Union(permissions).ToList(), ExpirationTime = DateTime.Now.AddDays(60)
                    };
                    r.AccessToken = AccessToken.CurrentAccessToken;
                    Directory.CreateDirectory(Application.persistentDataPath);
                    File.WriteAllLines(SessionFile, new[] { user.Key, string.Join(",", AccessToken.CurrentAccessToken.Permissions) });
                    r.ResultDictionary = new Dictionary<string, object> { { "user_id", user.Key }, { "access_token", r.AccessToken.TokenString } };
                }
                callback?.Invoke(r);
            });
        }

        public static void LogOut() { AccessToken.CurrentAccessToken = null; if (File.Exists(SessionFile)) File.Delete(SessionFile); }

        /// <summary>
        /// method is never read, so each request is answered the same way whatever the HttpMethod;
        /// the SDK sends the Graph request with that method.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            Engine.Later(() =>
            {
                Result r = new Result { ResultDictionary = new Dictionary<string, object>() };
                // Everything after '?' is dropped, so query parameters such as fields, width or
                // height have no effect here and a picture's size comes only from formData; the
                // SDK passes the whole query to the Graph API, which applies them.
                string path = query.Split('?')[0];
                if (!IsLoggedIn) r.Error = "No active session";
                else if (path.EndsWith("/picture"))
                {
                    int w = 128, h = 128;
                    if (formData != null && formData.TryGetValue("width", out string ws)) int.TryParse(ws, out w);
                    if (formData != null && formData.TryGetValue("height", out string hs)) int.TryParse(hs, out h);
                    r.Texture = new Texture2D(w, h);
                }
                else if (path.EndsWith("/friends") || path.EndsWith("/invitable_friends"))
                {
                    bool invitable = path.EndsWith("/invitable_friends");
                    r.ResultDictionary["data"] = Users(invitable ? "ARCADE_FB_INVITABLE" : "ARCADE_FB_FRIENDS").Select(u => (object)new Dictionary<string, object>
                    {
                        { "id", u.Key }, { "name", u.Value },
                        { "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", "" } } } } }
                    }).ToList();
                }
                else { r.ResultDictionary["id"] = AccessToken.CurrentAccessToken.UserId; r.ResultDictionary["name"] = NameOf(AccessToken.CurrentAccessToken.UserId); }
                r.RawResult = Newtonsoft.Json.JsonConvert.SerializeObject(r.ResultDictionary);
                callback?.Invoke(r);
            });
        }
    }
}
