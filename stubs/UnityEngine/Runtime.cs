// Stand-in for the Unity engine (UnityEngine.dll): application, time, input, logging, prefs, resources and media.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum KeyCode { Escape = 27, Mouse0 = 323 }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public enum FilterMode { Point, Bilinear }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>Set by the player or a test: where saves and prefs are kept.</summary>
        public static string persistentDataPath { get; set; } = ".";
        /// <summary>
        /// Time advances one fixed 1/60 s step a frame, unlike Unity, which measures real time.
        /// </summary>
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }

        /// <summary>
        /// Only prints the URL, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Engine.Quit();
        }
    }

    public static class Time
    {
        internal static long frameCount;
        public static float time { get { return frameCount / 60f; } }
        public static float deltaTime { get { return 1 / 60f; } }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Ignores the index, unlike Unity, which switches quality level.
        /// </summary>
        public static void SetQualityLevel(int index)
        {
        }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
    }

    /// <summary>What the host or a test presses for the coming frame.</summary>
    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get; set; }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key))
                down.Add(key);
            else if (!pressed && held.Remove(key))
                up.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>Kept in PlayerPrefs.txt in persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string File
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != File)
                {
                    loadedFrom = File;
                    values = System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public class ScriptableObject : Object
    {
    }

    public class Material : Object
    {
        /// <summary>
        /// Copies only the name, unlike Unity, which also copies the shader and its properties.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
        }
    }

    /// <summary>
    /// Finds assets under Application.dataPath/Resources: .prefab views, .xml/.txt/.bytes texts and .wav clips.
    /// A view has one object a line, two spaces of indent a level: Name [: Component ...] [member=value ...].
    /// </summary>
    public static class Resources
    {
        internal static bool loading;
        static Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Object Load(string path)
        {
            string file = Path.Combine(Application.dataPath, "Resources", path);
            foreach (string ext in new[] { ".prefab", ".xml", ".txt", ".bytes", ".wav" })
            {
                if (!File.Exists(file + ext))
                    continue;
                byte[] bytes = File.ReadAllBytes(file + ext);
                Object asset = ext == ".prefab" ? LoadView(Encoding.UTF8.GetString(bytes).Split('\n')) : ext == ".wav" ? new AudioClip(bytes) : new TextAsset { bytes = bytes };
                asset.name = Path.GetFileName(path);
                return asset;
            }
            return null;
        }

        static GameObject LoadView(string[] lines)
        {
            var objects = new List<(GameObject go, List<string> members)>();
            var stack = new List<GameObject>();
            loading = true;
            try
            {
                foreach (string line in lines.Where(l => l.Trim().Length > 0))
                {
                    int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                    var tokens = Regex.Matches(line.Trim(), "[^\\s\"]*\"[^\"]*\"|\\S+").Select(m => m.Value).ToList();
                    var go = new GameObject(tokens[0]);
                    if (depth > 0)
                        go.transform.SetParent(stack[depth - 1].transform, false);
                    stack.RemoveRange(depth, stack.Count - depth);
                    stack.Add(go);
                    int i = tokens.Count > 1 && tokens[1] == ":" ? 2 : 1;
                    for (; i < tokens.Count && !tokens[i].Contains('='); i++)
                        go.AddComponent(FindType(tokens[i]));
                    objects.Add((go, tokens.Skip(i).ToList()));
                }
                foreach (var (go, members) in objects)
                {
                    foreach (string member in members)
                    {
                        int eq = member.IndexOf('=');
                        Assign(go, member.Substring(0, eq), member.Substring(eq + 1), objects.Select(o => o.go).ToList());
                    }
                }
            }
            finally
            {
                loading = false;
            }
            return objects[0].go;
        }

        static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                types[name] = type;
            }
            return type;
        }

        static void Assign(GameObject go, string key, string value, List<GameObject> all)
        {
            if (key == "active")
            {
                go.SetActive(bool.Parse(value));
                return;
            }
            key = key == "size" ? "sizeDelta" : key == "pos" ? "position" : key;
            foreach (var c in go.components)
            {
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                {
                    var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    FieldInfo f = t.GetField(key, flags);
                    PropertyInfo p = t.GetProperty(key, flags);
                    if (f == null && p == null)
                        continue;
                    object v = Parse(f != null ? f.FieldType : p.PropertyType, value, all);
                    if (f != null)
                        f.SetValue(c, v);
                    else
                        p.SetValue(c, v);
                    return;
                }
            }
            throw new ArgumentException("No member " + key + " on " + go.name);
        }

        static object Parse(Type type, string value, List<GameObject> all)
        {
            float[] n = value.Split(',').Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0).ToArray();
            if (type == typeof(string))
                return value.Trim('"');
            if (type == typeof(bool))
                return bool.Parse(value);
            if (type.IsEnum)
                return Enum.Parse(type, value);
            if (type == typeof(Vector2))
                return new Vector2(n[0], n[1]);
            if (type == typeof(Vector3))
                return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
            if (type == typeof(Color))
                return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
            if (typeof(Object).IsAssignableFrom(type))
            {
                GameObject target = all.First(o => o.name == value);
                return type == typeof(GameObject) ? target : target.GetComponent(type);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>Reads the length from a WAV file's fmt (byte rate) and data chunks.</summary>
        internal AudioClip(byte[] wav)
        {
            int byteRate = 0;
            for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
            {
                string id = Encoding.ASCII.GetString(wav, i, 4);
                if (id == "fmt ")
                    byteRate = BitConverter.ToInt32(wav, i + 16);
                else if (id == "data" && byteRate > 0)
                    length = (float)BitConverter.ToInt32(wav, i + 4) / byteRate;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        float startTime = -1;

        public bool isPlaying
        {
            get { return startTime >= 0 && (loop || Time.time - startTime < clip.length / pitch); }
        }

        /// <summary>
        /// Only records the start time. No sound is output, unlike Unity.
        /// </summary>
        public void Play()
        {
            startTime = Time.time;
        }

        public void Stop()
        {
            startTime = -1;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; }
    }

    /// <summary>Holds its pixels, row 0 at the bottom as in Unity.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;

        /// <summary>
        /// The format and mipChain arguments are ignored, unlike Unity.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }

        /// <summary>
        /// Empty, unlike Unity, which uploads the pixels to the GPU. Pixels set here are readable
        /// without it.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            var data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color c = GetPixel(x, height - 1 - y);
                    int i = (y * width + x) * 4;
                    data[i] = (byte)(Mathf.Clamp01(c.r) * 255);
                    data[i + 1] = (byte)(Mathf.Clamp01(c.g) * 255);
                    data[i + 2] = (byte)(Mathf.Clamp01(c.b) * 255);
                    data[i + 3] = (byte)(Mathf.Clamp01(c.a) * 255);
                }
            }
            var stream = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>
        /// The pivot is ignored, unlike Unity.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        public int sortingOrder;
    }
}
