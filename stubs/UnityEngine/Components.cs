// Stand-in for the rest of UnityEngine that the scripts call: rendering, audio, particles, the
// animator, logging, the application, the phone's Android activity and vibration.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Material(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = new Material[0];
        bool ownCopies;
        // As in the engine, the first access gives the renderer its own copies of the shared materials.
        public Material[] materials
        {
            get
            {
                if (!ownCopies) { shared = Array.ConvertAll(shared, m => new Material(m.name + " (Instance)") { color = m.color }); ownCopies = true; }
                return shared;
            }
            set { shared = value; ownCopies = false; }
        }
        public Material material { get => materials.Length > 0 ? materials[0] : null; set => materials = new[] { value }; }
    }

    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, time;
        public bool mute;
        public void Play()
        {
            if (!mute) Engine.Log("sound: " + name);
        }
        public void Stop() { }
    }

    public class ParticleSystem : Component
    {
        // As in the engine, a destroyed component can't be played.
        public void Play()
        {
            if (destroyed) throw new MissingReferenceException("The object of type 'ParticleSystem' has been destroyed but you are still trying to access it.");
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class AnimatorControllerParameter
    {
        public string name;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class AnimationCurve { }

    public static class Debug
    {
        public static void LogError(object message) => Engine.Log("error: " + message);
    }

    public static class Application
    {
        public static string persistentDataPath = "save";
        public static void OpenURL(string url) => Engine.Log("open url: " + url);
    }

    public static class Handheld
    {
        public static void Vibrate() => Engine.Log("vibrate");
    }

    // The phone's activity: no Android runtime here, so calls are logged; whether a video ad is
    // loaded is answered as the ad SDK's stand-in answers it, anything else with the default.
    public class AndroidJavaObject
    {
        public void Call(string methodName, params object[] args) => Engine.Log("activity." + methodName);
        public T Call<T>(string methodName, params object[] args)
        {
            Engine.Log("activity." + methodName);
            return methodName == "hasVideoAds" ? (T)(object)VoodooSauce.IsRewardedVideoAvailable() : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) where T : new() => new T();
    }
}
