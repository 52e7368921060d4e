// Stand-in for Unity's application services: Application, Debug, Screen, GUI labels, inspector attributes, ScriptableObject, JsonUtility.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        private static string dataPath;

        static Application()
        {
            EngineHost.Resetting += () =>
            {
                dataPath = null;
                internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            };
        }

        public static string identifier
        {
            get { return "com.example.dinosim"; }
        }

        // Default ~/.dinosim; the folder is made on use.
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string home = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
                    dataPath = Path.Combine(home, ".dinosim");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Settable for tests, unlike Unity's read-only property; null restores the default on
            // the next read.
            set { dataPath = value; }
        }

        /// <summary>
        /// Settable and reachable by default here; Unity's property is read-only and reports the
        /// device's network state.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void OpenURL(string url)
        {
            System.Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            System.Console.WriteLine("Error: " + message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f)
        {
        }

        public static void Break()
        {
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed here; Unity reports the current screen size.
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    // Nothing is drawn: the texts of the last frame's labels are kept for the player.
    public static class GUI
    {
        static GUI()
        {
            EngineHost.Resetting += () => Labels.Clear();
        }

        public static List<string> Labels { get; } = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Labels.Add(text);
        }

        internal static void BeginFrame()
        {
            Labels.Clear();
        }
    }

    public class SerializeField : System.Attribute
    {
    }

    public class HideInInspector : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : System.Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : System.Attribute
    {
        public SpaceAttribute()
        {
        }

        public SpaceAttribute(float height)
        {
        }
    }

    public class RangeAttribute : System.Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class TextAreaAttribute : System.Attribute
    {
        public TextAreaAttribute()
        {
        }

        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }

    public class CreateAssetMenuAttribute : System.Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Unity's CreateInstance also calls Awake and OnEnable on the new object; this one
            // only constructs it.
            return (T)System.Activator.CreateInstance(typeof(T), true);
        }
    }

    // Public fields included, as Unity's JsonUtility does.
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };
        private static readonly JsonSerializerOptions Pretty = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true, WriteIndented = true };

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null)
            {
                return "";
            }
            // Unity writes only public and [SerializeField] fields; System.Text.Json here also
            // writes public settable properties and skips all private fields.
            return JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? Pretty : Plain);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Plain);
        }
    }
}
