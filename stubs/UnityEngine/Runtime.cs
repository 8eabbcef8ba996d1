// Stand-in for the Unity engine (UnityEngine): time, input, application, screen, persistence,
// resources and the state-only components (audio, animator, particles, lines, canvas).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.time; } }
        public static float deltaTime { get { return Engine.FrameTime; } }
        public static int frameCount { get { return Engine.frameCount; } }
    }

    public enum KeyCode
    {
        None, Backspace, Escape, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9
    }

    // Keys and the mouse button are set by the host for one frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool mouse;
        public static void PressKey(KeyCode k) { keys.Add(k); }
        public static void PressMouse() { mouse = true; }
        public static bool GetKeyDown(KeyCode k) { return keys.Contains(k); }
        /// <summary>
        /// Only button 0 can read as pressed here; Unity also reports buttons 1 and 2, the right
        /// and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouse; }
        internal static void EndFrame() { keys.Clear(); mouse = false; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.OnLog(Convert.ToString(message)); }
        public static void LogError(object message) { Engine.OnError(Convert.ToString(message)); }
    }

    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxEditor, Android, IPhonePlayer, LinuxPlayer }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// This is a settable field here, while Unity's persistentDataPath is a read-only property;
        /// PlayerPrefs reloads its file whenever this changes.
        /// </summary>
        public static string persistentDataPath = ".";
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isEditor;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate;
        /// <summary>Recorded for the host to print.</summary>
        public static Action<string> OnOpenURL = u => { };
        public static Action OnQuit = () => { };
        /// <summary>
        /// Only hands the URL to the host; Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) { OnOpenURL(url); }
        /// <summary>
        /// Only calls the host's hook; Unity ends the player, and ignores the call in the editor.
        /// </summary>
        public static void Quit() { OnQuit(); }
    }

    public static class SleepTimeout { public const int SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 unless set; Unity's width and height are read-only and give the
        /// real screen.
        /// </summary>
        public static int width = 1920, height = 1080;
        public static int sleepTimeout;
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        public static readonly List<string> moviesPlayed = new List<string>();
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            // Only records the path and reports success; Unity plays the video full screen.
            moviesPlayed.Add(path);
            return true;
        }
    }

    // Kept as plain text, one "type key=value" a line, in persistentDataPath/PlayerPrefs.txt.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null && loadedFrom == FilePath) return prefs;
                prefs = new Dictionary<string, object>();
                loadedFrom = FilePath;
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int sp = line.IndexOf(' '), eq = line.IndexOf('=');
                        if (sp < 0 || eq < sp) continue;
                        string type = line.Substring(0, sp), key = line.Substring(sp + 1, eq - sp - 1), value = line.Substring(eq + 1);
                        if (type == "int") prefs[key] = int.Parse(value, CultureInfo.InvariantCulture);
                        else if (type == "float") prefs[key] = float.Parse(value, CultureInfo.InvariantCulture);
                        else prefs[key] = value;
                    }
                return prefs;
            }
        }

        static void Write()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p =>
                (p.Value is int ? "int " : p.Value is float ? "float " : "string ") + p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        /// <summary>
        /// Each set rewrites the whole file at once; Unity keeps changes in memory and writes them
        /// on PlayerPrefs.Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Prefs[key] = value; Write(); }
        public static void SetString(string key, string value) { Prefs[key] = value ?? ""; Write(); }
        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Write(); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() { return text; }
    }
    public sealed class Sprite : Object { }
    public sealed class Material : Object { }
    public sealed class Font : Object { }
    public sealed class AudioClip : Object
    {
        /// <summary>The resource it was loaded from, for the host's print-out.</summary>
        public string resourcePath;
        public AudioClip(string name) { this.name = name; }
    }

    // Loads from the Resources folder copied beside the build: text as TextAsset, .png as Sprite,
    // .wav as AudioClip, .mat as Material, .ttf as Font, .asset as a ScriptableObject written as
    // "Type" then "field: value" lines (a list is "- value" lines). Prefabs are the host's.
    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static void AddPrefab(string path, GameObject prefab) { prefabs[path] = prefab; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            if (prefabs.TryGetValue(path, out var prefab) && type.IsAssignableFrom(typeof(GameObject))) return prefab;
            if (cache.TryGetValue(path, out var cached)) return type.IsInstanceOfType(cached) ? cached : null;
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            // Only the first file of that name is tried, whatever its extension, and a type
            // mismatch gives null; Unity picks, among assets with the same name, one of the
            // requested type.
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            Object asset = LoadFile(file, path);
            cache[path] = asset;
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        static Object LoadFile(string file, string path)
        {
            string name = Path.GetFileName(path);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png": return new Sprite { name = name };
                case ".wav": return new AudioClip(name) { resourcePath = path };
                case ".mat": return new Material { name = name };
                case ".ttf": return new Font { name = name };
                case ".asset": return LoadScriptable(File.ReadAllLines(file), name);
                default: return new TextAsset { name = name, text = File.ReadAllText(file) };
            }
        }

        static Object LoadScriptable(string[] lines, string name)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(lines[0].Trim())).First(t => t != null);
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            FieldInfo field = null;
            foreach (var raw in lines.Skip(1))
            {
                string line = raw.Trim();
                if (line.Length == 0) continue;
                if (line.StartsWith("- ") && field != null)
                {
                    var list = (IList)field.GetValue(asset);
                    var element = field.FieldType.GetGenericArguments()[0];
                    list.Add(Value(line.Substring(2).Trim(), element));
                    continue;
                }
                int colon = line.IndexOf(':');
                field = type.GetField(line.Substring(0, colon).Trim(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                string value = line.Substring(colon + 1).Trim();
                if (typeof(IList).IsAssignableFrom(field.FieldType)) field.SetValue(asset, Activator.CreateInstance(field.FieldType));
                else field.SetValue(asset, Value(value, field.FieldType));
            }
            return asset;
        }

        static object Value(string text, Type type)
        {
            if (typeof(Object).IsAssignableFrom(type)) return Load(text, type);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    // What plays is recorded for the host; nothing is heard.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public static Action<AudioSource, AudioClip> OnPlay = (s, c) => { };
        public void Play()
        {
            if (!enabled || !gameObject.activeInHierarchy || clip == null) return;
            // isPlaying stays true until Stop, even for a clip that does not loop; in Unity it
            // turns false once such a clip ends.
            isPlaying = true;
            OnPlay(this, clip);
        }
        /// <summary>
        /// The delay is ignored and the clip starts at once; Unity waits that many seconds.
        /// </summary>
        public void PlayDelayed(float delay) { Play(); }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip c)
        {
            if (c == null) { Debug.LogError("PlayOneShot was called with a null AudioClip."); return; }
            if (enabled && gameObject.activeInHierarchy) OnPlay(this, c);
        }
    }

    public struct AnimatorStateInfo { }

    public sealed class Animator : Behaviour
    {
        public float speed = 1f;
        public readonly List<string> triggers = new List<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public static Action<Animator, string> OnTrigger = (a, t) => { };
        /// <summary>
        /// Triggers are only recorded and never cleared; Unity resets a trigger once a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); OnTrigger(this, name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying = true;
        public bool emissionEnabled = true;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem s) { system = s; }
            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
        }
    }

    public enum LineTextureMode { Stretch, Tile }

    public sealed class LineRenderer : Component
    {
        public Material material;
        public bool useWorldSpace = true;
        public LineTextureMode textureMode;
        public int numCapVertices, numCornerVertices;
        public float startWidth, endWidth;
        public Color startColor, endColor;
        Vector3[] points = new Vector3[0];
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetVertexCount(int count) { positionCount = count; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
        public void SetPositions(Vector3[] positions) { Array.Copy(positions, points, Math.Min(positions.Length, points.Length)); }
        public Vector3 GetPosition(int index) { return points[index]; }
        /// <summary>For the host's inspection.</summary>
        public Vector3[] positions { get { return (Vector3[])points.Clone(); } }
    }

    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }
}

namespace UnityEngine.SceneManagement
{
    // LoadSceneAsync builds the scene that the host registered for that index, at the end of the frame.
    public static class SceneManager
    {
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<(int index, AsyncOperation op)> pending = new List<(int, AsyncOperation)>();
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            pending.Add((sceneBuildIndex, op));
            return op;
        }
        internal static void EndFrame()
        {
            foreach (var p in pending.ToList())
            {
                pending.Remove(p);
                Engine.UnloadScene();
                scenes[p.index]();
                p.op.isDone = true;
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
