// Stand-ins for Unity's small services: Time, Debug, PlayerPrefs, Application, Input, scene loading,
// the analytics service, and the inspector attributes. Written for this project's scripts; not
// Unity's code. Printed services write a line through Host.Print.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        static double _time, _unscaledTime;
        public static float timeScale = 1;
        internal static bool inFixedStep;
        internal static int frame;

        public static float time { get { return (float)_time; } }
        internal static float unscaledTime { get { return (float)_unscaledTime; } }
        internal static double preciseTime { get { return _time; } }
        /// <summary>
        /// Read-only here and tied to the host's frame time; Unity's fixedDeltaTime can be set and
        /// defaults to 0.02 s, independent of the frame rate.
        /// </summary>
        public static float fixedDeltaTime { get { return Host.FrameTime; } }
        public static float deltaTime { get { return inFixedStep ? Host.FrameTime : Host.FrameTime * timeScale; } }

        internal static void BeginFrame()
        {
            _time += (double)Host.FrameTime * timeScale;
            _unscaledTime += Host.FrameTime;
            frame++;
        }

        internal static void Reset()
        {
            _time = _unscaledTime = 0;
            frame = 0;
            timeScale = 1;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; }

        public static void Log(object message) { Host.Print("log: " + message); }
        public static void LogError(object message) { Host.Print("error: " + message); }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        /// <summary>The file the host keeps PlayerPrefs in; null keeps them in memory.</summary>
        public static string file;

        public static bool HasKey(string key) { return key != null && values.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return HasKey(key) ? values[key] : defaultValue; }
        public static void SetInt(string key, int value) { values[key ?? ""] = value; }
        public static void DeleteAll() { values.Clear(); }

        public static void Save()
        {
            if (file != null) File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }

        public static void Load(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                int i = line.LastIndexOf('=');
                if (i > 0) values[line.Substring(0, i)] = int.Parse(line.Substring(i + 1));
            }
        }
    }

    public enum SystemLanguage { English, Russian }

    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string bundleIdentifier = "com.evrotro.animals";

        public static string dataPath { get { return Path.Combine(Host.DataRoot, "Assets"); } }

        /// <summary>
        /// Only prints the address, where Unity hands it to the platform to open.
        /// </summary>
        public static void OpenURL(string url) { Host.Print("open url: " + url); }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            string path = Path.Combine(Host.DataRoot, filename.TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Writes an empty file and ignores superSize, where Unity saves a PNG of the rendered
            // screen.
            File.WriteAllBytes(path, new byte[0]);
            Host.Print("screenshot: " + filename);
        }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition;

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0; }

        /// <summary>The host's keyboard: holds an axis at a value until changed.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void Reset()
        {
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;

        internal void Tick()
        {
            if (progress < 0.9f) progress = Math.Min(0.9f, progress + 0.3f);
            else if (allowSceneActivation)
            {
                Host.pendingAsync = null;
                Host.pendingScene = scene;
                progress = 1;
                isDone = true;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header, like the range and tooltip below, is discarded, where Unity keeps it in a
        /// public field for the inspector.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class CreateAssetMenuAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class ContextMenu : Attribute
    {
        public string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.activeScene, buildIndex = Host.activeIndex };
        }

        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
        public static void LoadScene(int sceneBuildIndex) { Host.pendingScene = Host.SceneName(sceneBuildIndex); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Host.pendingAsync = new AsyncOperation { scene = sceneName };
            return Host.pendingAsync;
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            // Only prints the event and returns nothing, where Unity sends it to its analytics
            // service and returns an AnalyticsResult.
            Host.Print("analytics: " + customEventName + " {" + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)) + "}");
        }
    }
}
