// Stand-in for the Unity engine (namespace UnityEngine): a small real frame loop that the host
// (example/, tests) drives through Engine. Objects, components, lifecycle, coroutines, Invoke,
// scaled time, Instantiate, scenes, PlayerPrefs in a file and WWW over HTTP. No rendering, no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: scenes, frames and key presses.</summary>
    public static class Engine
    {
        public static float frameTime = 0.05f;
        public static bool quit;
        public static string scene;
        internal static KeyCode? key;
        internal static event Action Ticked;
        internal static List<GameObject> objects = new List<GameObject>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<Timer> timers = new List<Timer>();
        static List<Routine> routines = new List<Routine>();

        public static void Register(string name, Action build) { scenes[name] = build; }

        /// <summary>
        /// The scene is switched at once: the old objects are destroyed and Awake runs before this
        /// returns. In Unity, LoadScene only takes effect in a later frame.
        /// </summary>
        public static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) { Debug.LogError("Scene not found: " + name); return; }
            foreach (var go in objects.ToList())
                if (!go.Root.keep && !go.Root.asset) Object.Destroy(go);
            scene = name;
            scenes[name]();
            Awaken();
        }

        public static void Press(KeyCode k) { key = k; }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 0.001f; t += frameTime) Frame();
        }

        public static void Frame()
        {
            // Time moves on by the fixed frameTime times timeScale each frame, not by real elapsed
            // time as in Unity.
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Awaken();
            var live = Live().ToList();
            foreach (var b in live.Where(b => !b.started && b.Running)) { b.started = true; Call(b, "Start"); }
            foreach (var b in live.Where(b => b.Running)) Call(b, "Update");
            foreach (var t in timers.ToList())
            {
                if (!ReferenceEquals(t.owner, null) && !t.owner.Running) { if (t.owner.dead) timers.Remove(t); continue; }
                if (Time.time < t.at - 0.0001f) continue;
                if (t.repeat > 0) t.at += t.repeat; else timers.Remove(t);
                t.act();
            }
            // A coroutine whose owner is disabled or inactive is paused and resumes later. In
            // Unity, a coroutine keeps running when only the component is disabled, and stops for
            // good when the object is deactivated.
            foreach (var r in routines.ToList()) if (r.owner.Running && r.Ready()) r.Step();
            routines.RemoveAll(r => r.done || r.owner.dead);
            Ticked?.Invoke();
            foreach (var b in live.Where(b => b.Running)) Call(b, "LateUpdate");
            key = null;
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.comps.OfType<MonoBehaviour>());
        }

        internal static void Awaken()
        {
            foreach (var b in Live().ToList().Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
        }

        internal static void Call(object target, string method, object arg = null)
        {
            target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1))
                ?.Invoke(target, arg == null ? null : new[] { arg });
        }

        internal static void Schedule(MonoBehaviour owner, string name, float delay, float repeat, Action act)
        {
            timers.Add(new Timer { owner = owner, name = name, at = Time.time + delay, repeat = repeat, act = act });
        }

        internal static void Cancel(MonoBehaviour owner, string name)
        {
            timers.RemoveAll(t => t.owner == owner && t.name == name);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator e)
        {
            var r = new Routine { owner = owner };
            r.stack.Push(e);
            r.Step();
            if (!r.done) routines.Add(r);
            return new Coroutine();
        }

        class Timer { public MonoBehaviour owner; public string name; public float at, repeat; public Action act; }

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float until;
            public bool done;

            public bool Ready()
            {
                // A yielded WWW blocks the frame loop for up to ten seconds until the request
                // ends, whereas Unity keeps running frames during the download.
                if (wait is WWW w) w.task.Wait(10000);
                return !(wait is WaitForSeconds) || Time.time >= until - 0.0001f;
            }

            public void Step()
            {
                while (stack.Count > 0)
                {
                    var top = stack.Peek();
                    if (!top.MoveNext()) { stack.Pop(); continue; }
                    if (top.Current is IEnumerator e) { stack.Push(e); continue; }
                    wait = top.Current;
                    if (wait is WaitForSeconds s) until = Time.time + s.seconds;
                    return;
                }
                done = true;
            }
        }
    }

    public class Object
    {
        internal bool dead;
        public virtual string name { get; set; }

        static bool Gone(Object o) { return ReferenceEquals(o, null) || o.dead; }
        public static bool operator ==(Object a, Object b) { return Gone(a) || Gone(b) ? Gone(a) && Gone(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Gone(o); }

        public static Object Instantiate(Object original)
        {
            var src = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            Clone(src, null, map);
            foreach (var k in map.Values.OfType<Component>())
                for (var t = k.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(k) is Object o && map.TryGetValue(o, out var n)) f.SetValue(k, n);
            foreach (var b in map.Values.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy).ToList())
            { b.awoken = true; Engine.Call(b, "Awake"); }
            return map[original];
        }

        /// <summary>
        /// The rotation argument is ignored here, unlike Unity, which applies it to the copy.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var o = Instantiate(original);
            ((o as Component)?.transform ?? ((GameObject)o).transform).position = position;
            return o;
        }

        static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, whereas Unity appends (Clone).
            var go = new GameObject(src.name) { active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localScale = src.transform.localScale;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.p = parent;
            parent?.kids.Add(go.transform);
            foreach (var k in src.comps.Where(k => !(k is Transform)))
            {
                var n = (Component)k.MemberwiseClone();
                n.gameObject = go;
                if (n is MonoBehaviour b) { b.awoken = b.started = false; }
                go.comps.Add(n);
                map[k] = n;
            }
            foreach (var kid in src.transform.kids) Clone(kid.gameObject, go.transform, map);
            return go;
        }

        /// <summary>
        /// Destruction happens immediately rather than at the end of the frame as in Unity. A
        /// destroyed component also gets no OnDestroy call here, unlike in Unity.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!o) return;
            o.dead = true;
            if (o is Component c) { c.gameObject.comps.Remove(c); return; }
            var go = (GameObject)o;
            Engine.objects.Remove(go);
            go.transform.p?.kids.Remove(go.transform);
            foreach (var k in go.comps) { k.dead = true; Engine.Call(k, "OnDestroy"); }
            foreach (var kid in go.transform.kids.ToList()) { kid.p = null; Destroy(kid.gameObject); }
        }

        public static void DontDestroyOnLoad(Object o)
        {
            ((o as Component)?.gameObject ?? (GameObject)o).Root.keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.comps).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool active = true, keep, asset;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        internal GameObject Root { get { return transform.p ? transform.p.gameObject.Root : this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !dead && (transform.p ? transform.p.gameObject.activeInHierarchy : !asset); } }
        public void SetActive(bool value) { active = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            comps.Add(c);
            return c;
        }

        public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(string type) { return comps.FirstOrDefault(c => c.GetType().Name == type); }

        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }

        /// <summary>
        /// A message that no component receives passes silently here, whereas Unity's default
        /// options log an error.
        /// </summary>
        public void SendMessage(string method, object arg = null)
        {
            foreach (var c in comps.ToList()) Engine.Call(c, method, arg);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform p;
        internal List<Transform> kids = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// World position only sums local positions up the parent chain and ignores scale and
        /// rotation, unlike Unity's Transform.
        /// </summary>
        public Vector3 position
        {
            get { return p ? p.position + localPosition : localPosition; }
            set { localPosition = p ? value - p.position : value; }
        }

        public Transform parent
        {
            get { return p; }
            set { var world = position; p?.kids.Remove(this); p = value; value?.kids.Add(this); position = world; }
        }

        public IEnumerator GetEnumerator() { return kids.ToList().GetEnumerator(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal bool Running { get { return enabled && !dead && gameObject.activeInHierarchy; } }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine); }
        public void Invoke(string method, float time) { Engine.Schedule(this, method, time, 0, () => Engine.Call(this, method)); }
        public void InvokeRepeating(string method, float time, float repeatRate) { Engine.Schedule(this, method, time, repeatRate, () => Engine.Call(this, method)); }
        public void CancelInvoke(string method) { Engine.Cancel(this, method); }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Camera : Behaviour { public Color backgroundColor; }
    public class Collider2D : Behaviour { }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool fixedAngle;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying;

        /// <summary>
        /// Only writes to the log; no sound is played.
        /// </summary>
        public void Play() { isPlaying = true; Debug.Log("AudioSource plays " + clip.name + (loop ? " (loop)" : "")); }
        public void Stop() { isPlaying = false; Debug.Log("AudioSource stops"); }
        public void PlayOneShot(AudioClip clip) { Debug.Log("AudioSource plays " + clip.name + " once"); }
    }

    public class TextAsset : Object { }
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public byte[] bytes;
        Color[] pixels;
        public int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = pixels[(y + j) * width + x + i];
            return block;
        }

        /// <summary>
        /// Keeps the caller's array itself, where Unity copies the colors into the texture. Apply
        /// does nothing here, whereas in Unity it uploads the changes.
        /// </summary>
        public void SetPixels(Color[] colors) { pixels = colors; }
        public void Apply() { }
    }

    /// <summary>A real HTTP GET; a coroutine that yields it resumes once it is done.</summary>
    public class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        internal Task task;
        public string url, error;
        public byte[] bytes;

        public WWW(string url) { this.url = url; task = Fetch(); }

        async Task Fetch()
        {
            try
            {
                var response = await http.GetAsync(url);
                bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e) { error = e.Message; }
        }

        public string text { get { return Encoding.UTF8.GetString(bytes ?? new byte[0]); } }
        /// <summary>
        /// Gives a 0×0 texture named by the URL and holding the raw bytes, where Unity decodes the
        /// downloaded image.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(0, 0) { name = url, bytes = bytes }; } }
    }

    public static class Time
    {
        public static float time, deltaTime;
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.LoadScene(name); }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Debug.Log("Application.Quit"); Engine.quit = true; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) { return Engine.key == key; }
    }

    public static class PlayerPrefs
    {
        static string file = Path.Combine(Path.GetTempPath(), "PlayerPrefs.json");
        static Dictionary<string, int> values;

        /// <summary>The file the prefs persist in; setting it reads that file.</summary>
        public static string path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                return values ??= File.Exists(file)
                    ? JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(file))
                    : new Dictionary<string, int>();
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }

        /// <summary>
        /// Each SetInt writes the whole file, whereas Unity writes to disk on Save or on quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllText(file, JsonConvert.SerializeObject(values));
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host side: makes a built object a prefab asset, outside every scene.</summary>
        public static T Add<T>(string name, T asset) where T : Object
        {
            ((asset as Component)?.gameObject ?? asset as GameObject).asset = true;
            if (name != null) assets[name] = asset;
            return asset;
        }

        public static Object Load(string name) { return assets.TryGetValue(name, out var a) ? a : null; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

    /// <summary>
    /// Both attributes do nothing here. In Unity, RequireComponent adds the named component
    /// automatically.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 up { get { return new Vector2(0, 1); } }
        public static Vector2 right { get { return new Vector2(1, 0); } }
        public static Vector2 operator *(Vector2 v, float f) { return new Vector2(v.x * f, v.y * f); }
        public static Vector2 operator *(float f, Vector2 v) { return v * f; }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 v, float f) { return new Vector3(v.x * f, v.y * f, v.z * f); }
        public static float Distance(Vector3 a, Vector3 b) { var d = a - b; return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z); }
        public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public override string ToString() { return string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
    }
}
