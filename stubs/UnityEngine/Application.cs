// Stand-in for the Unity 3.x engine: Application, Screen, Time, Input, GUI, Debug, SystemInfo,
// Resources, AudioListener, RenderSettings and the Android plug-in bridge (AndroidJavaClass).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum KeyCode { None, Space, Escape, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = ".";
        /// <summary>
        /// This has no effect here: each Tick advances game time by the fixed Engine.Step, whatever
        /// rate is set.
        /// </summary>
        public static int targetFrameRate;
        /// <summary>Each URL the game opens, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();

        public static int loadedLevel { get { return Engine.LoadedLevel; } }
        public static string loadedLevelName { get { return Engine.LoadedLevelName; } }

        public static void LoadLevel(int index) { Engine.RequestLoad(index, null); }
        /// <summary>
        /// An unknown name throws ArgumentException from Engine.SceneIndex, where Unity logs an
        /// error and stays in the current scene.
        /// </summary>
        public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name), null); }
        /// <summary>
        /// This finishes after a fixed Engine.AsyncLoadFrames ticks, not on load progress as in
        /// Unity.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.RequestLoad(Engine.SceneIndex(name), operation);
            return operation;
        }

        /// <summary>
        /// Unlike a Unity player, nothing ends here: the first call sends OnApplicationQuit and
        /// sets Engine.QuitRequested, later calls just return, and ticks can go on.
        /// </summary>
        public static void Quit()
        {
            if (Engine.QuitRequested) return;
            Engine.Broadcast("OnApplicationQuit", null);
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Console.WriteLine("[open url] " + url);
        }

        /// <summary>No renderer: writes a blank PNG of the screen's size.</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The file is written during the call, while Unity writes it at the end of the frame,
            // and superSize is ignored.
            File.WriteAllBytes(path, BlankPng(Screen.width, Screen.height));
        }

        static byte[] BlankPng(int width, int height)
        {
            MemoryStream raw = new MemoryStream();
            for (int y = 0; y < height; y++) { raw.WriteByte(0); raw.Write(new byte[width * 3], 0, width * 3); }
            MemoryStream zlib = new MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(zlib, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(z);
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, width); BigEndian(header, 4, height); header[8] = 8; header[9] = 2;
            Chunk(png, "IHDR", header); Chunk(png, "IDAT", zlib.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] len = new byte[4]; BigEndian(len, 0, data.Length); s.Write(len, 0, 4);
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(body, 0, body.Length);
            uint crc = 0xffffffff;
            foreach (byte b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1; }
            byte[] c = new byte[4]; BigEndian(c, 0, (int)~crc); s.Write(c, 0, 4);
        }
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 480;
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale = 1f;
        internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1f; }
        internal static void Advance(float step) { deltaTime = step * timeScale; time += deltaTime; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        /// <summary>The player's key command: held for one frame.</summary>
        public static void Press(KeyCode key) { down.Add(key); }
        internal static void Reset() { down.Clear(); }
        internal static void EndFrame() { down.Clear(); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Unlike Unity, a key is never held across frames, so this is the same test as GetKeyDown.
        /// </summary>
        public static bool GetKey(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// A name that is not a KeyCode gives false here, unlike Unity, which throws
        /// ArgumentException.
        /// </summary>
        public static bool GetKeyDown(string key) { KeyCode code; return Enum.TryParse(key, true, out code) && down.Contains(code); }
    }

    /// <summary>Immediate GUI: buttons are true in the pass where the player's click lies in them;
    /// labels and buttons are kept for the screen print.</summary>
    public static class GUI
    {
        static Vector2? click;
        static List<KeyValuePair<Rect, string>> drawing = new List<KeyValuePair<Rect, string>>();
        public static List<KeyValuePair<Rect, string>> Buttons { get; private set; } = new List<KeyValuePair<Rect, string>>();
        public static List<string> Labels { get; private set; } = new List<string>();
        static List<string> labelsDrawing = new List<string>();

        public static void Click(Vector2 point) { click = point; }
        internal static void Reset() { click = null; Buttons.Clear(); Labels.Clear(); }
        internal static void BeginFrame() { drawing = new List<KeyValuePair<Rect, string>>(); labelsDrawing = new List<string>(); }
        internal static void EndFrame() { Buttons = drawing; Labels = labelsDrawing; click = null; }

        public static bool Button(Rect position, string text)
        {
            drawing.Add(new KeyValuePair<Rect, string>(position, text));
            return click.HasValue && position.Contains(click.Value);
        }

        public static void Label(Rect position, string text) { labelsDrawing.Add(text); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public static class SystemInfo
    {
        /// <summary>The player's device: one id per data folder.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "device.id");
                if (!File.Exists(path)) File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(path).Trim();
            }
        }
    }

    /// <summary>Returns what the player registered under a path.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) { registry[path] = asset; }
        internal static void Reset() { registry.Clear(); }
        public static Object Load(string path) { Object found; return registry.TryGetValue(path, out found) ? found : null; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public static class RenderSettings
    {
        public static bool fog;
    }

    /// <summary>Device plug-in bridge: no native side answers; each static call is logged.</summary>
    public class AndroidJavaClass
    {
        readonly string className;
        public AndroidJavaClass(string className) { this.className = className; }
        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("[AndroidJavaClass] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }
    }
}
