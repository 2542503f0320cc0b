// Stand-in for Unity's engine services: Time, Application, Screen, Debug, PlayerPrefs, JsonUtility,
// WWW and the Android bridge, each doing for the game what Unity does on an Android phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, IPhonePlayer, Android, WebGLPlayer }

    public enum SystemLanguage { Chinese, ChineseSimplified, ChineseTraditional, English, German, Russian, French, Japanese, Korean, Unknown }

    public enum ThreadPriority { Low, BelowNormal, Normal, High }

    public static class Time
    {
        /// <summary>One frame of a game running at 30 frames a second.</summary>
        private const float FrameSeconds = 1f / 30f;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }

        internal static void Advance()
        {
            // Every frame here lasts exactly 1/30 s, so deltaTime is 0.0333 × timeScale (0.0167 at
            // 0.5). Unity measures the real frame time.
            deltaTime = FrameSeconds * timeScale;
            realtimeSinceStartup += FrameSeconds;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Always Android, whatever machine runs this.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>The folder UNITY_PERSISTENT_DATA_PATH names, else PersistentData beside the build output.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The language LANG names (zh_CN, de_DE, ...).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                switch (lang.Length < 2 ? lang : lang.Substring(0, 2))
                {
                    case "zh": return SystemLanguage.ChineseSimplified;
                    case "en": return SystemLanguage.English;
                    case "de": return SystemLanguage.German;
                    case "ru": return SystemLanguage.Russian;
                    case "fr": return SystemLanguage.French;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// Stored but without effect here, unlike Unity.
        /// </summary>
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; }
        public static ThreadPriority backgroundLoadingPriority { get; set; }

        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed portrait screen, unlike Unity, which reports the device's own.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
        public static float dpi { get { return 420f; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>Kept in PlayerPrefs.json in persistentDataPath, so values last from run to run.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> s_Ints;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, int> Ints
        {
            get
            {
                if (s_Ints == null)
                {
                    s_Ints = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)) : new Dictionary<string, int>();
                }
                return s_Ints;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
            // Written to disk on every SetInt, unlike Unity, which keeps changes in memory until
            // Save or quit.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Ints));
        }
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>The public fields of a [Serializable] class.</summary>
        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, s_Options);
        }
    }

    /// <summary>A real HTTP GET.</summary>
    public class WWW
    {
        private static readonly HttpClient s_Client = new HttpClient();
        private string m_Text;
        private string m_Error;
        private volatile bool m_Done;

        public WWW(string url)
        {
            _ = Fetch(url);
        }

        public bool isDone { get { return m_Done; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public string text { get { return m_Text; } }

        private async Task Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await s_Client.GetAsync(url))
                {
                    m_Text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
            m_Done = true;
        }
    }

    /// <summary>
    /// The Android bridge answers the calls that read this device's android_id: an id made once and
    /// kept in persistentDataPath.
    /// </summary>
    public class AndroidJavaObject
    {
        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(m_ClassName + "." + fieldName);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)(object)new AndroidJavaObject(m_ClassName + "." + methodName + "()");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (m_ClassName == "android.provider.Settings$Secure" && methodName == "getString" && "android_id".Equals(args[1]))
            {
                string path = Path.Combine(Application.persistentDataPath, "android_id");
                if (!File.Exists(path))
                {
                    File.WriteAllText(path, Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant());
                }
                return (T)(object)File.ReadAllText(path);
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
