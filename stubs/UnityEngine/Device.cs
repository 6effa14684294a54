// Stands in for Unity's device and service classes: Application, Screen, Input, GUI (IMGUI),
// Physics (the gaze ray), Time, Debug, Resources and its blank assets (Texture, Texture2D, Sprite,
// Material), and WWW/WWWForm (real HTTP and file reads). The host sets the device state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public static class Application
    {
        static string dataPath;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Stored only, because the frame loop never reads it, whereas Unity caps the frame rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        // From VR_DATA_PATH, else <temp>/vr-media-data; created when missing.
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("VR_DATA_PATH");
                    dataPath = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "vr-media-data") : env;
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool QuitRequested { get; set; }

        /// <summary>
        /// Records the URL instead of opening it.
        /// </summary>
        public static void OpenURL(string url) { OpenedURLs.Add(url); }
        public static void Quit() { QuitRequested = true; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum KeyCode
    {
        None = 0,
        F = 102,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        // GetKeyDown(key) is true during the next frame only.
        public static void PressKey(KeyCode key) { pending.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pending);
            pending.Clear();
        }
    }

    public static class GUI
    {
        static readonly Queue<Vector2> clicks = new Queue<Vector2>();
        static Vector2? click;

        public static GUISkin skin { get; } = new GUISkin();

        // A touch at (x, y), screen pixels from the top left, seen by the next frame's OnGUI.
        public static void QueueClick(float x, float y) { clicks.Enqueue(new Vector2(x, y)); }

        internal static void BeginFrame() { click = clicks.Count > 0 ? clicks.Dequeue() : (Vector2?)null; }

        /// <summary>
        /// Nothing is drawn. A button reports a press only when the click queued for this frame
        /// lies inside its rectangle, and that click is then used up, so overlapping buttons
        /// checked later in the same OnGUI see nothing.
        /// </summary>
        public static bool Button(Rect position, Texture image) { return Hit(position); }
        public static bool Button(Rect position, string text) { return Hit(position); }
        public static void DrawTexture(Rect position, Texture image) { }

        static bool Hit(Rect position)
        {
            if (click == null || !position.Contains(click.Value)) return false;
            click = null;
            return true;
        }
    }

    public static class GUILayout
    {
        public static void Label(string text, GUIStyle style) { }
    }

    public class GUISkin
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
        public GUIStyle GetStyle(string styleName)
        {
            if (!styles.TryGetValue(styleName, out GUIStyle s)) styles[styleName] = s = new GUIStyle();
            return s;
        }
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; } = new GUIStyleState();
        public GUIStyleState hover { get; } = new GUIStyleState();
        public GUIStyleState active { get; } = new GUIStyleState();
        public int fontSize { get; set; }
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
    }

    public static class Physics
    {
        static RaycastHit? gaze;

        public static void SetGazeHit(Transform t, Vector3 point) { gaze = new RaycastHit { transform = t, point = point }; }

        /// <summary>
        /// The ray is ignored: the result is whatever SetGazeHit last stored, whereas Unity casts
        /// the ray against colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = gaze ?? default(RaycastHit);
            return gaze != null;
        }
    }

    public static class Time
    {
        internal static double now;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get { return deltaTime; } }

        internal static void Advance(float seconds)
        {
            deltaTime = seconds;
            now += seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine("[Debug] " + message); }
    }

    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> assets = new Dictionary<(Type, string), Object>();

        // A blank asset named by its path, the same instance for the same path.
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>
        /// Any path yields an asset, created blank on first request, whereas Unity returns null
        /// when nothing is found at the path.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!assets.TryGetValue((systemTypeInstance, path), out Object o))
            {
                o = (Object)Activator.CreateInstance(systemTypeInstance, true);
                o.name = path;
                assets[(systemTypeInstance, path)] = o;
            }
            return o;
        }
    }

    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // The rect, pivot and pixels-per-unit are ignored, and the sprite keeps only the
            // texture's name.
            return new Sprite { name = texture.name };
        }
    }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    // Done when constructed: a GET, a urlencoded form POST (failing while the network is off), or a
    // read of a file:// URL or plain path. `yield return www` resumes at the next frame.
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            bytes = new byte[0];
            try
            {
                if (url.StartsWith("file://")) ReadFile(Uri.UnescapeDataString(url.Substring("file://".Length)));
                else if (!url.Contains("://")) ReadFile(url);
                else if (Application.internetReachability == NetworkReachability.NotReachable) error = "Cannot resolve destination host";
                else
                {
                    HttpResponseMessage resp = form == null
                        ? http.GetAsync(url).GetAwaiter().GetResult()
                        : http.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult();
                    bytes = resp.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        void ReadFile(string path)
        {
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "Couldn't open file " + path;
        }

        public string url { get; }
        public byte[] bytes { get; private set; }

        // The answer is held in managed memory only, so there is nothing to release.
        public void Dispose() { }
        public string error { get; private set; }

        public string text
        {
            get { using (var r = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) return r.ReadToEnd(); }
        }

        // A blank texture; 256x256 when bytes were read, else 8x8 as Unity's error image.
        public Texture2D texture
        {
            get { return bytes.Length > 0 ? new Texture2D(256, 256) { name = url } : new Texture2D(8, 8) { name = url }; }
        }

        // Percent-encoding with the space written as '+'.
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }
}
