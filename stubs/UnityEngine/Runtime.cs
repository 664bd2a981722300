// Stand-in for Unity's runtime services: Time, Debug, Application, SystemInfo, attributes,
// UnityEvent, JsonUtility (handed on to Newtonsoft.Json), PlayerPrefs, Resources (files copied
// beside the program), SceneManager and UnityWebRequest (a real HTTP GET).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeAsDouble;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)timeAsDouble; } }
        public static int frameCount { get; private set; }
        internal static void Advance(float dt) { deltaTime = dt; timeAsDouble += dt; frameCount++; }
        internal static void Reset() { timeAsDouble = 0; deltaTime = 0; frameCount = 0; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Messages go to standard output, and warnings, errors and exceptions get a Warning:,
        /// Error: or Exception: prefix, not to Unity's console; the tests match on these prefixes.
        /// </summary>
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public enum SystemLanguage
    {
        Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23,
        ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42,
    }

    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }

    public static class Application
    {
        public static bool isMobilePlatform { get { return false; } }
        public static string loadedLevelName { get; internal set; }
        /// <summary>
        /// A settable field fixed to ChineseSimplified; Unity's systemLanguage is a read-only
        /// property taken from the operating system.
        /// </summary>
        public static SystemLanguage systemLanguage = SystemLanguage.ChineseSimplified;
        public static void Quit()
        {
            if (Engine.onQuit != null) Engine.onQuit();
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Returns the machine name, not a per-device identifier as Unity does.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        /// <summary>
        /// Always Linux here, whatever the host; Unity reports the real family.
        /// </summary>
        public static OperatingSystemFamily operatingSystemFamily { get { return OperatingSystemFamily.Linux; } }
        public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
        public static int processorFrequency { get { return 0; } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static string deviceModel { get { return "PC"; } }
        public static int graphicsShaderLevel { get { return 0; } }
        public static string graphicsDeviceType { get { return "Null"; } }
        public static string graphicsDeviceVersion { get { return "none"; } }
        public static string graphicsDeviceVendor { get { return "none"; } }
        public static string graphicsDeviceName { get { return "none"; } }
        public static int graphicsMemorySize { get { return 0; } }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/path.* beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            if (file == null) return null;
            // Only a TextAsset is built, so any other T gives null through the as cast; Unity
            // loads an asset of the requested type.
            return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
        }
    }

    public static class JsonUtility
    {
        class PublicFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                // Only public instance fields are read and written; Unity's JsonUtility also takes
                // private fields marked SerializeField, which this resolver ignores.
                return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public).Cast<MemberInfo>().ToList();
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new PublicFields() };

        public static string ToJson(object obj) { return JsonConvert.SerializeObject(obj, settings); }
        public static T FromJson<T>(string json) { return JsonConvert.DeserializeObject<T>(json, settings); }
    }

    /// <summary>Saved values in one JSON file of the save folder (setting: GAME_SAVE_DIR).</summary>
    internal class PrefsFile
    {
        readonly string fileName;
        public PrefsFile(string fileName) { this.fileName = fileName; }

        string path
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "SaveData");
                return Path.Combine(dir, fileName);
            }
        }

        JObject Read()
        {
            string p = path;
            return File.Exists(p) ? JObject.Parse(File.ReadAllText(p)) : new JObject();
        }

        public T Get<T>(string key, T defaultValue)
        {
            JToken value;
            return Read().TryGetValue(key, out value) ? value.ToObject<T>() : defaultValue;
        }

        public void Set<T>(string key, T value)
        {
            var json = Read();
            json[key] = JToken.FromObject(value);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, json.ToString());
        }
    }

    public static class PlayerPrefs
    {
        static readonly PrefsFile file = new PrefsFile("PlayerPrefs.json");
        public static int GetInt(string key, int defaultValue = 0) { return file.Get(key, defaultValue); }
        public static void SetInt(string key, int value) { file.Set(key, value); }
        /// <summary>
        /// Empty because SetInt already writes the file on each call; Unity keeps changes in memory
        /// until Save or quit.
        /// </summary>
        public static void Save() { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke()
        {
            foreach (var call in calls.ToArray()) call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0)
        {
            foreach (var call in calls.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of this frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(sceneName); }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        string url;
        public int timeout;
        public bool isNetworkError { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri, downloadHandler = new DownloadHandler() }; }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }

        /// <summary>Sends the GET now; the operation is done when the call returns.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                // A timeout of 0 or less becomes 100 seconds here, while Unity treats 0 as no
                // timeout.
                var cancel = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeout > 0 ? timeout : 100));
                var response = client.GetAsync(url, cancel.Token).GetAwaiter().GetResult();
                responseCode = (long)response.StatusCode;
                downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.GetBaseException().Message;
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }

        public void Dispose() { }
    }
}
