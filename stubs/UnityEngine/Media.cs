// Stand-in for the Unity engine's audio and downloads (no sound, no renderer): an AudioSource keeps
// its values and records what it played; WWW reads a file: URL at once.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AudioClip : Object { public float length = 1f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake;
        public bool isPlaying { get; private set; }
        /// <summary>The clips played, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { played.Add(c); }
        /// <summary>
        /// Empty here, unlike Unity, which spawns a temporary source to play the clip.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume = 1f) { }
    }

    public class TextAsset : Object
    {
        public string text;
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; }
    }

    public class WWW : YieldInstruction, IDisposable
    {
        public string url, error, text;
        public byte[] bytes;
        public WWW(string url)
        {
            this.url = url;
            try
            {
                Uri uri = new Uri(url);
                // Any non-file URL fails at once with an error here; Unity would download it over
                // the network.
                if (!uri.IsFile) throw new IOException("no network");
                bytes = File.ReadAllBytes(uri.LocalPath);
                text = System.Text.Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e) { error = e.Message; }
        }
        public bool isDone { get { return true; } }
        public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public void Dispose() { }
    }
}
