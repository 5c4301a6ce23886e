// Stand-in for the game engine's runtime services (UnityEngine): time, input, screen, application,
// logging, saved preferences, JSON, clipboard, audio, coroutine waits and the inspector attributes.
// A plain replacement that lets the scripts run outside the engine; the host sets the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// deltaTime is fixed at 1/60 s and time is frameCount times that step, so 60 frames make
        /// one second; in Unity both follow the real frame durations.
        /// </summary>
        const double Step = 1.0 / 60.0;
        public static float deltaTime => (float)Step;
        public static float time => (float)timeAsDouble;
        public static double timeAsDouble => frameCount * Step;
        public static int frameCount { get; private set; }
        internal static void Advance() => frameCount++;
        internal static void Reset() => frameCount = 0;
    }

    /// <summary>
    /// Members are numbered on from None = 0 in order, so their integer values differ from Unity's
    /// KeyCode, where A is 97 and Alpha0 is 48.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        Mouse0, Mouse1, Mouse2
    }

    /// <summary>The input of the current frame, as the host hands it in.</summary>
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> scheduled = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsScheduled = new HashSet<string>(), buttonsDown = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.ContainsKey(key);
        public static bool GetKey(string name) => GetKey(KeyFromName(name));
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        /// <summary>The engine's key names: "w", "up", "left shift", "space", "f1" ...</summary>
        public static KeyCode KeyFromName(string name)
        {
            string n = name.Trim().ToLowerInvariant();
            if (n == "up" || n == "down" || n == "left" || n == "right") n += "arrow";
            if (n.Length == 1 && char.IsDigit(n[0])) n = "alpha" + n;
            return Enum.TryParse(n.Replace(" ", ""), true, out KeyCode key) ? key : KeyCode.None;
        }

        // Host side: input for the next frames.
        public static void PressKey(KeyCode key, int frames = 1) => scheduled[key] = frames;
        public static void PressButton(string buttonName) => buttonsScheduled.Add(buttonName);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void SetMousePosition(float x, float y) => mousePosition = new Vector3(x, y, 0);

        internal static void BeginFrame()
        {
            foreach (KeyValuePair<KeyCode, int> k in scheduled) { down.Add(k.Key); held[k.Key] = k.Value; }
            scheduled.Clear();
            buttonsDown.UnionWith(buttonsScheduled);
            buttonsScheduled.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            buttonsDown.Clear();
            foreach (KeyCode k in held.Keys.ToList()) if (--held[k] <= 0) held.Remove(k);
        }

        internal static void Reset()
        {
            scheduled.Clear(); held.Clear(); down.Clear(); buttonsScheduled.Clear(); buttonsDown.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Width and height are fixed at 960 by 540, whereas Unity reports the real size of the
        /// window or display.
        /// </summary>
        public static int width => 960;
        public static int height => 540;
        public static bool fullScreen { get; set; }
    }

    public static class Application
    {
        /// <summary>The program's data folder; the host's setting.</summary>
        static string data = Path.GetFullPath("Assets");
        public static string dataPath { get => data; set => data = Path.GetFullPath(value); }
        public static void Quit() => Engine.RequestQuit();
        /// <summary>
        /// Only logs the address; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
    }

    /// <summary>Saved preferences, kept in memory and in a JSON file so that a later start reads them back.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string filePath = "PlayerPrefs.json";

        /// <summary>Where the preferences are kept; the host's setting.</summary>
        public static string FilePath { get => filePath; set { filePath = value; store = null; } }

        static Store Data => store ??= File.Exists(filePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(filePath)) : new Store();

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        /// <summary>
        /// Each Set writes the whole file at once, while Unity keeps changes until PlayerPrefs.Save
        /// or quitting; GetFloat, DeleteKey and Save are absent here.
        /// </summary>
        public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Data.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }
        static void Save() => File.WriteAllText(filePath, JsonSerializer.Serialize(Data));
    }

    /// <summary>The engine's JSON of public fields, handed on to System.Text.Json.</summary>
    public static class JsonUtility
    {
        // Like the engine's serializer, objects are made without calling a constructor.
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers = { info => { if (info.Kind == JsonTypeInfoKind.Object) info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(info.Type); } }
            }
        };

        /// <summary>
        /// Public properties are written and read as well as public fields, and private
        /// [SerializeField] fields are not, unlike Unity's JsonUtility, which handles public and
        /// [SerializeField] fields only.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) =>
            JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(options) { WriteIndented = prettyPrint });
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    /// <summary>
    /// systemCopyBuffer is only a string held in memory here; in Unity it reads and writes the
    /// operating system's clipboard.
    /// </summary>
    public static class GUIUtility
    {
        /// <summary>The stand-in's clipboard.</summary>
        public static string systemCopyBuffer { get; set; } = "";
    }

    public class TextEditor
    {
        string selection = "";
        public string text = "";
        public void SelectAll() => selection = text;
        public void Copy()
        {
            GUIUtility.systemCopyBuffer = selection;
            Debug.Log($"Clipboard: {selection.Length} characters copied");
        }
    }

    // ---------------------------------------------------------------- audio

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    /// <summary>Keeps its state and writes a line to the log for each clip it starts, with its volume.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying) Debug.Log($"Audio: {name} plays {clip.name}{(loop ? " (loop)" : "")} at volume {volume * AudioListener.volume:0.##}");
        }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot) => PlayOneShot(oneShot, 1f);
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot == null) Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
            else Debug.Log($"Audio: {name} plays {oneShot.name} once at volume {volumeScale * volume * AudioListener.volume:0.##}");
        }
    }

    // ---------------------------------------------------------------- coroutine waits

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal double resumeAt;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    // ---------------------------------------------------------------- inspector attributes

    public class PropertyAttribute : Attribute
    {
        public int order { get; set; }
    }

    /// <summary>
    /// These attribute constructors drop their arguments, whereas Unity's keep them in fields such
    /// as header, tooltip, min and max.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute(float height) { }
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
    }
}
