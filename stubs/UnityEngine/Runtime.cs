// Stand-in for Unity's runtime services the game calls: Time, Input, KeyCode, Debug, Application,
// Screen, Cursor, Resources, TextAsset, Sprite, Texture2D, WWW and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time => (float)Engine.Now;
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly List<Action> queuedMouse = new List<Action>();
        private static readonly HashSet<int> queuedButtons = new HashSet<int>();
        private static readonly HashSet<int> buttonsDown = new HashSet<int>();

        public static bool anyKeyDown => keysDown.Count > 0 || buttonsDown.Count > 0;
        /// <summary>
        /// Keys are cleared at the end of every frame, so GetKey is true only in the frame a key
        /// was queued, just like GetKeyDown. Unity keeps GetKey true for as long as the key is
        /// held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKey(KeyCode key) => keysDown.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttonsDown.Contains(button);
        /// <summary>
        /// Reads the same set as GetMouseButtonDown, so it is true in the frame the button was
        /// queued. Unity reports it in the frame the button is released.
        /// </summary>
        public static bool GetMouseButtonUp(int button) => buttonsDown.Contains(button);

        internal static void QueueKey(KeyCode key) => queuedKeys.Add(key);
        internal static void QueueButton(int button) => queuedButtons.Add(button);
        internal static void QueueMouse(Action action) => queuedMouse.Add(action);

        internal static void BeginFrame()
        {
            keysDown.UnionWith(queuedKeys);
            queuedKeys.Clear();
            buttonsDown.UnionWith(queuedButtons);
            queuedButtons.Clear();
        }

        internal static void DeliverMouse()
        {
            List<Action> actions = queuedMouse.ToList();
            queuedMouse.Clear();
            foreach (Action action in actions) action();
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            buttonsDown.Clear();
        }

        internal static void Clear()
        {
            queuedKeys.Clear();
            keysDown.Clear();
            queuedMouse.Clear();
            queuedButtons.Clear();
            buttonsDown.Clear();
        }
    }

    public static class Debug
    {
        internal static readonly List<string> Errors = new List<string>();

        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
            Errors.Add(message?.ToString());
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("Exception: " + exception);
            Errors.Add(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace);
        }
    }

    public static class Application
    {
        private static string data;
        private static string persistent;

        public static string dataPath
        {
            get => data ??= FindAssets();
            internal set => data = value;
        }

        public static string persistentDataPath
        {
            get
            {
                // Uses the local application data folder plus the product name, with no company
                // folder. Unity's path also holds the company name.
                persistent ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), productName);
                Directory.CreateDirectory(persistent);
                return persistent;
            }
            internal set => persistent = value;
        }

        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        /// <summary>
        /// A fixed name, where Unity reads the product name from the player settings.
        /// </summary>
        public static string productName => "Solitaire";
        /// <summary>
        /// Only raises a flag for the host to read. The process is not ended here, as Unity's
        /// player would be.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;

        private static string FindAssets()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            {
                string assets = Path.Combine(d.FullName, "Assets");
                if (Directory.Exists(Path.Combine(assets, "Resources"))) return assets;
            }
            return Path.Combine(AppContext.BaseDirectory, "Assets");
        }
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; } = true;
        public static int width { get; private set; } = 1366;
        public static int height { get; private set; } = 768;

        private static (int width, int height, bool fullscreen)? pending;

        /// <summary>As in Unity, the switch happens when the current frame is finished.</summary>
        public static void SetResolution(int width, int height, bool fullscreen) => pending = (width, height, fullscreen);

        internal static void EndFrame()
        {
            if (pending == null) return;
            (width, height, fullScreen) = pending.Value;
            pending = null;
        }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        /// <summary>The texture last set; null is the system cursor.</summary>
        public static Texture2D Current { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) => Current = texture;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() : this(1, 1) { }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>Reads the size from a PNG or JPEG header; the pixels are not needed here.</summary>
        internal static Texture2D FromFile(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            Texture2D texture = new Texture2D(8, 8) { name = Path.GetFileNameWithoutExtension(path) };
            if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
            {
                texture.width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                texture.height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            else if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < data.Length && data[i] == 0xFF)
                {
                    byte marker = data[i + 1];
                    int length = data[i + 2] << 8 | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        texture.height = data[i + 5] << 8 | data[i + 6];
                        texture.width = data[i + 7] << 8 | data[i + 8];
                        break;
                    }
                    i += 2 + length;
                }
            }
            return texture;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            // The rect, pivot and pixelsPerUnit are ignored, and the sprite keeps only the texture
            // and its name. Unity's sprite records all of them.
            return new Sprite { texture = texture, name = texture?.name };
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// A settable fixed length of one second, where Unity's length is read-only and comes from
        /// the clip's samples.
        /// </summary>
        public float length { get; set; } = 1f;
    }

    /// <summary>A request that, like a download, is done only in a later frame; until then its
    /// texture is a blank 8x8 one.</summary>
    public class WWW : IDisposable
    {
        private readonly int frame = Engine.Frame;
        private readonly Texture2D loaded;

        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            while (path.StartsWith("//")) path = path.Substring(1);
            if (File.Exists(path)) loaded = Texture2D.FromFile(path);
            else error = "Cannot connect to destination host";
        }

        public string url { get; }
        public Texture2D texture => isDone ? loaded : new Texture2D(8, 8);
        public string error { get; }
        public bool isDone => Engine.Frame > frame;
        public void Dispose() { }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> Registered = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (Registered.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset)) return asset;
            string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            if ((type == typeof(TextAsset) || type == typeof(Object)) && file != null
                && new[] { ".xml", ".txt", ".json", ".csv", ".bytes" }.Contains(Path.GetExtension(file)))
            {
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            // Art and sound are missing: a blank placeholder stands in for them.
            if (type == typeof(Sprite)) return Sprite.Create(new Texture2D(), new Rect(0, 0, 1, 1), Vector2.zero) is Sprite s ? Named(s, path) : null;
            if (type == typeof(Texture2D)) return Named(new Texture2D(), path);
            if (type == typeof(AudioClip)) return Named(new AudioClip(), path);
            return null;
        }

        private static Object Named(Object o, string path)
        {
            o.name = Path.GetFileName(path);
            return o;
        }

        /// <summary>
        /// Returns an operation that is already done and frees nothing, where Unity unloads unused
        /// assets over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The bounds are dropped, whereas Unity's RangeAttribute keeps them in its min and max fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
