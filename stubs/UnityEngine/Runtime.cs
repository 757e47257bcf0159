// Stand-in for Unity's runtime services: Time, Application, Screen, Debug, PlayerPrefs (a file
// beside the program), Resources (the Resources folder beside the program), assets (TextAsset,
// Texture2D, Sprite, AudioClip), AudioSource, JsonUtility (through Newtonsoft.Json), Input and
// Camera (screen = world), QualitySettings and the enums the scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum SystemLanguage
    {
        Belarusian, English, German, Russian, Ukrainian, Unknown
    }

    public enum RuntimePlatform
    {
        LinuxPlayer, Android, IPhonePlayer, OSXPlayer
    }

    public enum NetworkReachability
    {
        NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork
    }

    public enum LogType
    {
        Error, Assert, Warning, Log, Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static int targetFrameRate { get; set; } = -1;
        public static string identifier => "com.example.housebuilder";
        /// <summary>
        /// Fixed to LinuxPlayer in this stub whatever the machine, while Unity reports the platform
        /// the player runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// The local network when the machine has a network interface up, unless the host pinned it.
        /// </summary>
        public static NetworkReachability internetReachability => Host.PinnedReachability
            ?? (NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);

        /// <summary>
        /// Any UI culture other than these four gives English here, while Unity reports the
        /// device's own language or Unknown.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "ru": return SystemLanguage.Russian;
                    case "de": return SystemLanguage.German;
                    case "uk": return SystemLanguage.Ukrainian;
                    case "be": return SystemLanguage.Belarusian;
                    default: return SystemLanguage.English;
                }
            }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only logs the URL with an OpenURL prefix, which the tests read back; Unity opens it with
        /// the system's handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }

    public static partial class Host
    {
        /// <summary>Host (tests only): fixes Application.internetReachability; null follows the machine.</summary>
        public static NetworkReachability? PinnedReachability { get; set; }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920x1080 in this stub, while Unity gives the current screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Empty in this stub, while Unity switches to the given quality level.
        /// </summary>
        public static void SetQualityLevel(int index)
        {
        }
    }

    public static class Debug
    {
        private static void Write(LogType type, string message, string stackTrace)
        {
            Console.Error.WriteLine((type == LogType.Log ? string.Empty : type + ": ") + message);
            Application.Raise(message, stackTrace, type);
        }

        public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null", string.Empty);
        public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null", string.Empty);
        public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null", string.Empty);

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }
    }

    /// <summary>
    /// Kept in a JSON file under Application.persistentDataPath, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store store;
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        private static Store Data
        {
            get
            {
                if (store == null)
                {
                    store = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return store;
            }
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data));
        }

        public static void SetInt(string key, int value)
        {
            Data.strings.Remove(key);
            Data.ints[key] = value;
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Data.ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Data.ints.Remove(key);
            Data.strings[key] = value;
            Save();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Data.strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Data.ints.Remove(key);
            Data.strings.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            store = new Store();
            Save();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGBA32
    }

    public enum TextureWrapMode
    {
        Repeat, Clamp
    }

    public class Texture2D : Texture
    {
        private byte[] png;

        public TextureWrapMode wrapMode { get; set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// format and mipChain are ignored here, while Unity creates the texture in that format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        /// <summary>
        /// Takes a PNG; the size is read from its header.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            // Only the signature letters are checked and no pixels are decoded, so JPEG data,
            // which Unity's LoadImage also accepts, gives false here.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            png = data;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }

        public byte[] EncodeToPNG()
        {
            // Returns the bytes given to LoadImage, or null when none were, while Unity encodes
            // the texture's pixels.
            return png;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
        }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        private static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out Object cached))
            {
                return cached;
            }
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path ?? string.Empty);
            Object asset = null;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = new[] { ".json", ".txt", ".csv" }.Select(e => basePath + e).FirstOrDefault(File.Exists);
                if (file != null)
                {
                    asset = new TextAsset { text = File.ReadAllText(file, Encoding.UTF8) };
                }
            }
            if (asset == null && File.Exists(basePath + ".png") && (type.IsAssignableFrom(typeof(Texture2D)) || type == typeof(Sprite)))
            {
                var texture = new Texture2D(0, 0) { name = Path.GetFileName(path) };
                texture.LoadImage(File.ReadAllBytes(basePath + ".png"));
                asset = type == typeof(Sprite) ? Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)) : texture;
            }
            if (asset == null && File.Exists(basePath + ".wav") && type.IsAssignableFrom(typeof(AudioClip)))
            {
                asset = new AudioClip { length = WavLength(File.ReadAllBytes(basePath + ".wav")) };
            }
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                cache[key] = asset;
            }
            return asset;
        }

        /// <summary>
        /// The length of a PCM WAV file: its data chunk's size over the byte rate of its fmt chunk.
        /// </summary>
        private static float WavLength(byte[] wav)
        {
            int byteRate = 0;
            for (int i = 12; i + 8 <= wav.Length;)
            {
                string id = Encoding.ASCII.GetString(wav, i, 4);
                int size = BitConverter.ToInt32(wav, i + 4);
                if (id == "fmt ")
                {
                    byteRate = BitConverter.ToInt32(wav, i + 16);
                }
                else if (id == "data" && byteRate > 0)
                {
                    return (float)size / byteRate;
                }
                i += 8 + size + (size & 1);
            }
            return 0;
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip _clip;
        private float startedAt = -1;

        public bool mute;
        public bool loop;
        public float volume = 1;

        public AudioClip clip
        {
            get { return _clip; }
            set { _clip = value; }
        }

        public bool isPlaying => startedAt >= 0 && _clip != null && (loop || Time.time - startedAt < _clip.length);

        public void Play()
        {
            startedAt = Time.time;
        }

        public void Stop()
        {
            startedAt = -1;
        }

        /// <summary>
        /// Empty in this stub, while Unity plays the given clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public static class Input
    {
        /// <summary>Set by the host to place a touch.</summary>
        public static Vector3 mousePosition { get; set; }
    }

    public class Camera : Behaviour
    {
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    /// <summary>
    /// Unity's JsonUtility: public and [SerializeField] instance fields, no properties, private
    /// constructors allowed; fields missing from the text keep their initial values.
    /// </summary>
    public static class JsonUtility
    {
        private class Resolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var fields = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(Engine.IsSerialized));
                }
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single, Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestLoad(sceneName);
        }

        /// <summary>
        /// mode is ignored, so Additive is handled like the one-argument overload; in Unity,
        /// Additive keeps the scenes already loaded.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return Engine.RequestLoad(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene.name };
        }
    }
}
