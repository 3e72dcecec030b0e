// A plain stand-in for the Unity engine: it renders nothing and plays no sound. It holds only the
// members that the demo's scripts and the host's part call, with the engine's names, and the frame
// loop (Engine) that the example and the tests share. The spectrum is computed with FftSharp.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Destroy takes effect at once in this stub, so the object compares equal to null right away;
    /// the engine defers destruction to the end of the current frame.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject go) go.components.ForEach(c => c.destroyed = true);
        }

        public static void DontDestroyOnLoad(Object target) =>
            (target as GameObject ?? ((Component)target).gameObject).kept = true;

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed || b is null || b.destroyed
                ? (a is null || a.destroyed) && (b is null || b.destroyed)
                : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (var required in componentType.GetCustomAttributes<RequireComponent>(true))
                if (!components.Any(required.m_Type0.IsInstanceOfType)) AddComponent(required.m_Type0);
            var component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            components.Add(component);
            Engine.Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component { }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public Material(string name) => this.name = name;

        public Material(Material source) : this(source.name + " (Instance)") =>
            values = new Dictionary<string, float>(source.values);

        public void SetFloat(string name, float value) => values[name] = value;
        public void SetInt(string name, int value) => values[name] = value;
        public float GetFloat(string name) => values.GetValueOrDefault(name);
        public int GetInt(string name) => (int)GetFloat(name);
    }

    public class Renderer : Component
    {
        Material shown, instance;

        /// <summary>What is shown.</summary>
        public Material sharedMaterial
        {
            get => shown;
            set { shown = value; instance = null; }
        }

        /// <summary>Reading makes the renderer's own copy once; assigning shows the given material.</summary>
        public Material material
        {
            get => instance ??= shown = new Material(shown);
            set => sharedMaterial = value;
        }
    }

    public class AudioClip : Object
    {
        internal float[] data;
        internal int channels, frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, data = new float[lengthSamples * channels], channels = channels, frequency = frequency };

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        internal double time;

        /// <summary>Plays after a delay counted in samples at 44.1 kHz.</summary>
        public void Play(ulong delay = 0)
        {
            isPlaying = true;
            time = -(double)delay / 44100;
        }
    }

    /// <summary>
    /// Only Rectangular exists here, and GetSpectrumData applies no window whatever is passed; the
    /// engine's enum also offers Triangle, Hamming, Hanning, Blackman and BlackmanHarris.
    /// </summary>
    public enum FFTWindow { Rectangular }

    public static class AudioListener
    {
        /// <summary>
        /// Fills samples with the FFT magnitudes of the last 2 × samples.Length samples that the playing
        /// sources mix on the channel now.
        /// </summary>
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            var mix = new double[2 * samples.Length];
            foreach (var source in Engine.Live<AudioSource>().Where(s => s.isPlaying && s.clip != null))
            {
                var clip = source.clip;
                long end = (long)(source.time * clip.frequency);
                for (int k = 0; k < mix.Length; k++)
                {
                    long at = (end - mix.Length + k) * clip.channels + channel;
                    if (at >= 0 && at < clip.data.Length) mix[k] += clip.data[at];
                }
            }
            var magnitude = FftSharp.FFT.Magnitude(FftSharp.FFT.Forward(mix));
            for (int i = 0; i < samples.Length; i++) samples[i] = (float)magnitude[i];
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1, 0, 0, 1);
        public static Color cyan => new Color(0, 1, 1, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color blue => new Color(0, 0, 1, 1);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void DrawLine(Vector3 start, Vector3 end, Color color) => Engine.lines.Add((start, end, color));
    }

    public static class Mathf
    {
        public static float Log(float f) => (float)Math.Log(f);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    }

    public static class Time
    {
        /// <summary>
        /// Set to whatever the host passes to Engine.Frame, with no upper limit (a test passes 25
        /// s); the engine caps it at Time.maximumDeltaTime.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Input
    {
        public static bool GetKey(string name) => Engine.keys.Contains(name);
    }

    public static class Application
    {
        public static bool isPlaying { get; internal set; } = true;
        /// <summary>
        /// Here Quit only clears isPlaying, which the host loop and the tests watch; in the engine
        /// isPlaying reports play mode and Quit closes the player.
        /// </summary>
        public static void Quit() => isPlaying = false;
    }

    /// <summary>The host's side of the stand-in: scenes by name, held keys, this frame's lines and the frame loop.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pendingScene;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly HashSet<string> keys = new HashSet<string>();
        public static readonly List<(Vector3 start, Vector3 end, Color color)> lines = new List<(Vector3, Vector3, Color)>();

        internal static IEnumerable<T> Live<T>() =>
            objects.Where(o => !o.destroyed).SelectMany(o => o.components).Where(c => !c.destroyed).OfType<T>().ToList();

        internal static void Call(Component component, string method) =>
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, null);

        /// <summary>Begins play afresh: every object gone, time at zero, no scene or key, playing again.</summary>
        public static void Reset()
        {
            objects.ForEach(Object.Destroy);
            objects.Clear();
            scenes.Clear();
            keys.Clear();
            lines.Clear();
            pendingScene = null;
            Time.deltaTime = 0;
            Cursor.visible = true;
            Application.isPlaying = true;
        }

        /// <summary>
        /// Runs one frame: playing sources advance, new scripts Start, live scripts Update, then a
        /// requested scene loads.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            lines.Clear();
            foreach (var source in Live<AudioSource>().Where(s => s.isPlaying)) source.time += deltaTime;
            foreach (var script in Live<MonoBehaviour>().Where(s => !s.started && !s.destroyed))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (var script in Live<MonoBehaviour>().Where(s => s.started && !s.destroyed))
                Call(script, "Update");
            var scene = pendingScene;
            pendingScene = null;
            if (scene != null) objects.Where(o => !o.kept).ToList().ForEach(Object.Destroy);
            objects.RemoveAll(o => o.destroyed);
            if (scene != null) scenes[scene]();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene after this frame, as the engine does.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
