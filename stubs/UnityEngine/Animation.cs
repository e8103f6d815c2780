// Stand-in for the Unity engine's animation and particles (no art, no renderer). An Animator has
// no clips of its own: the scene gives it the clips whose events the game relies on, as
// (trigger or state, seconds, method[, argument]); the method is called that long after the
// trigger is set. Particle systems and renderers keep their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A clip under the trigger "Entry" plays whenever the animator is enabled.</summary>
    public class Animator : MonoBehaviour
    {
        void OnEnable() { Fire("Entry"); }

        public class ClipEvent { public string trigger; public float seconds; public string method; public object argument; }

        /// <summary>The clips whose events the game relies on.</summary>
        public readonly List<ClipEvent> clips = new List<ClipEvent>();
        /// <summary>The triggers set, in order.</summary>
        public readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;

        public Animator Clip(string trigger, float seconds, string method, object argument = null)
        {
            clips.Add(new ClipEvent { trigger = trigger, seconds = seconds, method = method, argument = argument });
            return this;
        }

        void Fire(string name)
        {
            triggers.Add(name);
            foreach (ClipEvent c in clips.Where(c => c.trigger == name))
                Engine.After(c.seconds, gameObject, () => Engine.Call(gameObject, c.method, c.argument == null ? new object[0] : new[] { c.argument }));
        }

        public void SetTrigger(string name) { Fire(name); }
        public void ResetTrigger(string name) { }
        public void Play(string state) { Fire(state); }
        public void Play(string state, int layer, float normalizedTime = 0f) { Fire(state); }
        public void SetBool(string name, bool value) { parameters[name] = value; if (value) Fire(name); }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0; }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string name) { isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int emitted;
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Clear() { }
        public void Emit(int count) { emitted += count; }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        readonly System.Collections.Generic.Dictionary<string, Color> colors = new System.Collections.Generic.Dictionary<string, Color>();
        public void SetColor(string name, Color value) { colors[name] = value; }
        public Color GetColor(string name) { return colors.TryGetValue(name, out Color c) ? c : Color.black; }
        public void EnableKeyword(string keyword) { }
        public void DisableKeyword(string keyword) { }
    }
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material sharedMaterial;
        public Material[] materials { get { return new[] { material }; } }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
    public class Light : Behaviour { public Color color = Color.white; public float intensity = 1f; }
}
