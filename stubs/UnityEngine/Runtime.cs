// Stand-in for the Unity engine's runtime services: Time, Application, Debug, Screen, Input,
// Camera, Resources, AssetBundle, PlayerPrefs, SceneManager, the attributes, and the state-only
// renderers, sprites, materials, audio, Animator and AndroidJavaObject (nothing is drawn or heard).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ballgame");
    }

    public static class Debug
    {
        /// <summary>Every logged line, in order, for the host to show.</summary>
        public static readonly List<string> Lines = new List<string>();
        public static void Log(object message) => Lines.Add(message?.ToString() ?? "Null");
    }

    public static class Screen
    {
        public static int width = 1080, height = 1920;
        public static Rect safeArea = new Rect(0, 0, 1080, 1920);
    }

    public static class Input
    {
        static bool held, wasHeld;
        public static Vector3 mousePosition { get; private set; }

        /// <summary>The host's pointer: where it is and whether it is pressed.</summary>
        public static void SetPointer(Vector3 screenPosition, bool pressed)
        {
            mousePosition = screenPosition;
            held = pressed;
        }

        static bool down, up;
        internal static void NextFrame() { down = held && !wasHeld; up = !held && wasHeld; wasHeld = held; }
        internal static void Reset() { held = wasHeld = down = up = false; }
        /// <summary>
        /// Every button but 0 always reads false here, unlike Unity, which tracks the right and
        /// middle buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// The first enabled camera is taken regardless of tag, whereas Unity's main camera is the
        /// one tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.live.Where(g => !g.destroyed && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = orthographicSize * 2 / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = orthographicSize * 2 / Screen.height;
            var c = transform.position;
            return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The host's part: what the project's Resources folder would hold under a path.</summary>
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
            asset.name ??= path.Split('/').Last();
        }

        public static Object Load(string path) => assets.TryGetValue(path, out var o) ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        internal static void Clear() => assets.Clear();
    }

    /// <summary>
    /// Reads the skill data file: a JSON list of assets, each naming its class ("class") and the
    /// values of its public fields.
    /// </summary>
    public sealed class AssetBundle : Object
    {
        readonly List<Object> loaded = new List<Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            var bundle = new AssetBundle { name = Path.GetFileName(path) };
            // The file is read as JSON text, not as the binary bundle Unity loads.
            using var doc = JsonDocument.Parse(File.ReadAllText(path));
            foreach (var item in doc.RootElement.EnumerateArray())
            {
                var className = item.GetProperty("class").GetString();
                var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null);
                var asset = (Object)Activator.CreateInstance(type);
                foreach (var p in item.EnumerateObject().Where(p => p.Name != "class"))
                {
                    var f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                    f.SetValue(asset, p.Value.Deserialize(f.FieldType));
                }
                asset.name = (string)type.GetField("skillId")?.GetValue(asset) ?? className;
                bundle.loaded.Add(asset);
            }
            return bundle;
        }

        /// <summary>
        /// An empty body: nothing is unloaded, unlike Unity.
        /// </summary>
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { }
        public Object[] LoadAllAssets() => loaded.ToArray();
        public Object LoadAsset(string assetName) => loaded.FirstOrDefault(a => a.name == assetName);
    }

    public sealed class AssetBundleManifest : Object
    {
        /// <summary>
        /// Always empty here, where Unity lists the bundles named in the manifest.
        /// </summary>
        public string[] GetAllAssetBundles() => new string[0];
    }

    /// <summary>Kept in a file under Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Dictionary<string, string> Values =>
            values ??= System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();

        internal static void Reload() => values = null;

        static void Set(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
        }

        /// <summary>
        /// A value stored by SetString that is not a number throws here, where Unity keeps int and
        /// string keys apart and returns defaultValue.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? int.Parse(v) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static void SetString(string key, string value) => Set(key, value);
        public static bool HasKey(string key) => Values.ContainsKey(key);
        /// <summary>
        /// Empty because every Set already writes the file; Unity writes on Save or on quitting.
        /// </summary>
        public static void Save() { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class Material : Object
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string property, float value) => values[property] = value;
        public void SetTextureScale(string property, Vector2 scale) => values[property + "_scale"] = scale;
        public void SetTextureOffset(string property, Vector2 offset) => values[property + "_offset"] = offset;
    }

    public class Texture2D : Object
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture?.name };
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only a flag: nothing is heard, playOnAwake never starts a clip and isPlaying stays true
        /// after a non-looping clip would have ended.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    public sealed class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AndroidJavaObject
    {
        readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) => Debug.Log($"AndroidJavaObject.Call {className}.{methodName}({string.Join(", ", args)})");
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}
