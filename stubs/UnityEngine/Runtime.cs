/*
 * Stand-in for Unity's runtime services: Time (the frame clock Engine advances), Input (keys the
 * caller presses for one frame), Debug (into Engine.Log), Application, Screen, Cursor, Resources
 * (objects the start registers by path, else text files under Resources/ beside the program),
 * PlayerPrefs, JsonUtility (public fields, [NonSerialized] left out), scenes, analytics, sprite
 * atlases and the event system. Only the members the game calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, unscaledDeltaTime, time;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public enum KeyCode { B, S, U, V, Return, Escape, F4, F5, LeftControl, LeftAlt }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>Holds the keys down for the next frame only.</summary>
        public static void Press(params KeyCode[] keys)
        {
            held.UnionWith(keys);
            down.UnionWith(keys);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void EndFrame()
        {
            held.Clear();
            down.Clear();
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Fixed to false in this stub, unlike Unity, where it is true in the editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Engine.Record(message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Record("Error: " + message);

        public static void LogException(Exception exception)
        {
            Engine.Record("Exception: " + exception.GetType().Name + ": " + exception.Message);
            Console.Error.WriteLine(exception);
        }
    }

    public enum RuntimePlatform { LinuxPlayer, OSXPlayer, WindowsPlayer }

    public enum SystemLanguage { Dutch, English, French, German, Italian, Portuguese, Spanish, Unknown }

    public static class Application
    {
        public static int targetFrameRate;
        public static bool runInBackground;
        public static bool isEditor => false;
        /// <summary>
        /// Fixed to LinuxPlayer whatever the machine runs, unlike Unity, which reports the platform
        /// the player was built for.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        public static string persistentDataPath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Game");

        /// <summary>
        /// This stub puts the folder under the persistent data path, unlike Unity, where streaming
        /// assets live beside the installed game data and are read-only.
        /// </summary>
        public static string streamingAssetsPath => Path.Combine(persistentDataPath, "StreamingAssets");

        public static SystemLanguage systemLanguage =>
            Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out SystemLanguage language) ? language : SystemLanguage.Unknown;

        public static void OpenURL(string url) => Engine.Record("open url: " + url);
    }

    public record struct Resolution(int width, int height);

    public static class Screen
    {
        public static readonly Resolution[] resolutions = { new Resolution(1280, 720), new Resolution(1920, 1080) };
        public static Resolution currentResolution = resolutions[^1];
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution(width, height);
            fullScreen = fullscreen;
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

        /// <summary>Makes an object loadable by path; a GameObject leaves the scene and becomes a prefab.</summary>
        public static void Register(string path, Object asset)
        {
            registry[path] = asset;
            if (asset is GameObject go)
                foreach (var o in Engine.ActiveStates(go).Keys)
                {
                    o.asset = true;
                    Engine.objects.Remove(o);
                }
        }

        public static Object Load(string path)
        {
            if (registry.TryGetValue(path, out var asset)) return asset;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // Only .txt files are found, and the asset is named by its whole path, unlike Unity,
            // which also loads other text extensions and names the asset after the file alone.
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1 };
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are held in memory for this run only, unlike Unity, which stores them on disk so
        /// they last between starts.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind != JsonTypeInfoKind.Object) return;
                        foreach (var p in info.Properties.ToArray())
                            if (p.AttributeProvider is not FieldInfo f || f.IsNotSerialized) info.Properties.Remove(p);
                    }
                }
            }
        };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        /// <summary>Sets the fields the text names and leaves the others as they are.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            var info = options.GetTypeInfo(objectToOverwrite.GetType());
            using var doc = JsonDocument.Parse(json);
            foreach (var member in doc.RootElement.EnumerateObject())
            {
                var p = info.Properties.FirstOrDefault(x => x.Name == member.Name);
                p?.Set(objectToOverwrite, member.Value.Deserialize(p.PropertyType, options));
            }
        }
    }

    public class AsyncOperation
    {
        public float progress = 0.9f;
        public bool allowSceneActivation = true;
        public bool isDone;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Scenes are the builders registered in Engine.Scenes; a load replaces every object not kept by DontDestroyOnLoad.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
        /// <summary>
        /// The mode is ignored, so Additive also replaces the scene in this stub, unlike Unity,
        /// where an additive load keeps the current scene's objects.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.LoadScene(sceneName, null);

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            Engine.LoadScene(sceneName, op);
            return op;
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Engine.Record("analytics: " + customEventName + " " + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)));
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        public List<Sprite> sprites = new List<Sprite>();
        public Sprite GetSprite(string name) => sprites.Find(s => s.name == name);
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
    }

    public class PointerEventData
    {
    }
}
