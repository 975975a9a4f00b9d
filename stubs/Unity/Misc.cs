// A stand-in for Unity's assets, renderer, animator, audio, settings, logging, attributes, scenes,
// events and object pool: each keeps the state that the game reads back; nothing is drawn or heard.
// Not the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    // Blank placeholders for art.
    public class Material : Object { }
    public class Sprite : Object { }

    public static class Shader
    {
        internal static readonly List<string> names = new List<string>();

        public static int PropertyToID(string name)
        {
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }
    }

    public sealed class MaterialPropertyBlock
    {
        internal Dictionary<int, float> floats = new Dictionary<int, float>();
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float v) ? v : 0;
    }

    public class Renderer : Component
    {
        private readonly Dictionary<int, Dictionary<int, float>> blocks = new Dictionary<int, Dictionary<int, float>>();

        public void GetPropertyBlock(MaterialPropertyBlock properties, int materialIndex) =>
            properties.floats = blocks.TryGetValue(materialIndex, out var b) ? new Dictionary<int, float>(b) : new Dictionary<int, float>();
        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex) =>
            blocks[materialIndex] = new Dictionary<int, float>(properties.floats);

        public string propertyBlocks => string.Join(" ", blocks.SelectMany(b => b.Value.Select(f => $"[{b.Key}]{Shader.names[f.Key]}={f.Value}")));
    }

    // Remembers the triggers set, in order.
    public class Animator : Behaviour
    {
        public List<string> triggers { get; } = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    // A blank placeholder for sound: it has a length and no samples.
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    // Plays nothing: it reports playing for its clip's length, or on while looping.
    public class AudioSource : Behaviour
    {
        private float startTime = float.NegativeInfinity;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1;
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying => clip != null && (loop ? startTime >= 0 : Time.time - startTime < clip.length / pitch);
        public void Play() => startTime = Time.time;
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
        /// <summary>
        /// These start at a fixed 1920 by 1080 and change only when assigned. In Unity, width and
        /// height are read-only and report the real window.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    // Kept in a file of the working folder, written on each change, so settings outlive a restart.
    public static class PlayerPrefs
    {
        private const string FilePath = "PlayerPrefs.txt";
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        private static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static float GetFloat(string key) => HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : 0;
        public static int GetInt(string key) => HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : 0;

        public static void DeleteAll()
        {
            Values.Clear();
            File.Delete(FilePath);
        }
    }

    public static class Application
    {
        // The host ends when this is raised.
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// The header text is dropped, unlike Unity, which keeps it in the attribute's header field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    /// <summary>
    /// The bounds are dropped, unlike Unity, which keeps them in the attribute's min and max
    /// fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>
        /// Any name is stored and true is always returned. Unity returns false for a name that the
        /// mixer does not expose. Here GetFloat is false only for a name never set.
        /// </summary>
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
        public override string ToString() => name + " " + string.Join(" ", parameters.Select(p => $"{p.Key}={p.Value:F2}"));
    }
}

namespace UnityEngine.Rendering
{
    // Player.cs names this namespace; nothing in it is called.
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    // A scene is the host's builder for its build index; loading one unloads the current objects.
    public static class SceneManager
    {
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        private static int active = -1;
        private static int? pending;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        // As in the engine, the load happens at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        internal static void LoadPending()
        {
            if (pending is int index) Load(index);
        }

        public static void Load(int sceneBuildIndex)
        {
            pending = null;
            if (!builders.TryGetValue(sceneBuildIndex, out Action builder)) throw new ArgumentException("no scene " + sceneBuildIndex);
            Engine.Unload();
            active = sceneBuildIndex;
            Engine.Build(builder);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void RemoveListener(UnityAction call) => calls -= call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        private UnityAction<T0> calls;
        public void AddListener(UnityAction<T0> call) => calls += call;
        public void RemoveListener(UnityAction<T0> call) => calls -= call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.Pool
{
    public interface IObjectPool<T> where T : class
    {
        T Get();
        void Release(T element);
    }

    public class ObjectPool<T> : IObjectPool<T> where T : class
    {
        private readonly Stack<T> inactive;
        private readonly Func<T> create;
        private readonly Action<T> onGet, onRelease, onDestroy;
        private readonly bool collectionCheck;
        private readonly int maxSize;

        /// <summary>
        /// No argument is checked here, unlike Unity, which throws for a null createFunc or a
        /// maxSize of zero or less.
        /// </summary>
        public ObjectPool(Func<T> createFunc, Action<T> actionOnGet = null, Action<T> actionOnRelease = null, Action<T> actionOnDestroy = null,
            bool collectionCheck = true, int defaultCapacity = 10, int maxSize = 10000)
        {
            inactive = new Stack<T>(defaultCapacity);
            create = createFunc;
            onGet = actionOnGet;
            onRelease = actionOnRelease;
            onDestroy = actionOnDestroy;
            this.collectionCheck = collectionCheck;
            this.maxSize = maxSize;
        }

        public T Get()
        {
            T element = inactive.Count > 0 ? inactive.Pop() : create();
            onGet?.Invoke(element);
            return element;
        }

        public void Release(T element)
        {
            if (collectionCheck && inactive.Contains(element))
                throw new InvalidOperationException("Trying to release an object that has already been released to the pool.");
            onRelease?.Invoke(element);
            if (inactive.Count < maxSize) inactive.Push(element);
            else onDestroy?.Invoke(element);
        }
    }
}
