// Stand-in for the Unity engine (UnityEngine): not the engine, only the members the game's scripts
// call, doing their work on game time: objects and components, the frame loop with its messages,
// coroutines, Instantiate, sphere-collider contacts, input, PlayerPrefs in a file, JsonUtility and WWW.
// Engine is the stand-in's own player loop, driven by player/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one => new Vector2(1, 1);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives NaN components here, unlike Unity, whose normalized returns the zero
        /// vector for a vector too short to normalize.
        /// </summary>
        public Vector3 normalized => this * (1 / magnitude);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0);
        public static Color grey => new Color(.5f, .5f, .5f);
        public static Color white => new Color(1, 1, 1);
        internal static Color Lerp(Color f, Color t, float p) => new Color(f.r + (t.r - f.r) * p, f.g + (t.g - f.g) * p, f.b + (t.b - f.b) * p, f.a + (t.a - f.a) * p);
        public override string ToString() => "#" + string.Concat(new[] { r, g, b, a }.Select(c => ((int)MathF.Round(c * 255)).ToString("X2")));
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        /// <summary>
        /// A negative t stays negative here, because C# % keeps the sign (t -1 with length 2 gives
        /// -1), unlike Unity, which first wraps t into range and would give 1.
        /// </summary>
        public static float PingPong(float t, float length) { t %= 2 * length; return t <= length ? t : 2 * length - t; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time { public static float time, deltaTime; }
    /// <summary>
    /// This is a fixed 1920 here, unlike Unity, where it is the current screen height in pixels.
    /// </summary>
    public static class Screen { public static int height = 1920; }
    public static class Debug
    {
        public static bool isDebugBuild;
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static string identifier;
        public static int targetFrameRate;
        /// <summary>
        /// Both methods only print here, and Quit also sets Engine.quit for the player loop; Unity
        /// opens the URL and ends the application.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[url opened] " + url);
        public static void Quit() { Console.WriteLine("[application quit]"); Engine.quit = true; }
    }

    public enum KeyCode { W, Z }

    public static class Input
    {
        public static bool mouseHeld;
        public static Vector3 mousePosition;
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        /// <summary>
        /// The button number is ignored here, unlike Unity, where 0, 1 and 2 are separate buttons;
        /// mouseHeld stands for every button.
        /// </summary>
        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    /// <summary>Saved data: one "key, kind and value" line a key in the file named by the player.</summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, string> data;
        public static string file
        {
            get => path;
            set { path = value; data = File.Exists(value) ? File.ReadAllLines(value).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>(); }
        }
        /// <summary>
        /// Every change is written to the file at once here; Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        static void Put(string key, string value) { data[key] = value; Save(); }
        static void Save() => File.WriteAllLines(path, data.Select(p => p.Key + "\t" + p.Value));
        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out var v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => data.TryGetValue(key, out var v) && v[0] == 's' ? v.Substring(1) : defaultValue;
        public static void SetInt(string key, int value) => Put(key, "i" + value);
        public static void SetString(string key, string value) => Put(key, "s" + value);
        public static bool HasKey(string key) => data.ContainsKey(key);
        public static void DeleteKey(string key) { data.Remove(key); Save(); }
        public static void DeleteAll() { data.Clear(); Save(); }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Only public fields and properties are filled here, unlike Unity's JsonUtility, which
        /// fills private [SerializeField] fields and ignores properties.
        /// </summary>
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public class Object
    {
        public string name;
        public static GameObject Instantiate(GameObject original) => Engine.Clone(original);
        /// <summary>
        /// Only a GameObject is marked here, so destroying a component does nothing, unlike Unity,
        /// which removes that component.
        /// </summary>
        public static void Destroy(Object obj) => (obj as GameObject)?.MarkDestroyed();
        public static T[] FindObjectsOfType<T>() => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object
    {
        public Transform transform;
        public List<Component> components = new List<Component>();
        public bool activeSelf = true, isPrefab, destroyed;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
            foreach (var type in types.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        /// <summary>
        /// A missing method is skipped silently here, unlike Unity, whose SendMessage by default
        /// logs an error when no component receives it.
        /// </summary>
        public void SendMessage(string methodName, object value) { foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Send(b, methodName, value); }
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (var child in transform.children) child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            Engine.Wake(gameObject);
        }

        float worldYaw => localEulerAngles.y + (parent?.worldYaw ?? 0);
        public Vector3 eulerAngles => new Vector3(localEulerAngles.x, worldYaw, localEulerAngles.z);
        public Vector3 position
        {
            // Only the parents' y rotation is applied here, unlike Unity, which also applies x and
            // z rotation and parent scale; a child at (1, 0, 0) under a parent yawed 90 degrees
            // lands at (0, 0, -1).
            get => parent == null ? localPosition : parent.position + Yaw(parent.worldYaw, localPosition);
            set => localPosition = parent == null ? value : Yaw(-parent.worldYaw, value - parent.position);
        }

        public void Rotate(Vector3 eulers) => localEulerAngles += eulers;
        public void Rotate(Vector3 axis, float angle) => localEulerAngles += axis * angle;

        static Vector3 Yaw(float degrees, Vector3 v)
        {
            float r = degrees * MathF.PI / 180, c = MathF.Cos(r), s = MathF.Sin(r);
            return new Vector3(v.x * c + v.z * s, v.y, -v.x * s + v.z * c);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Here rect is sizeDelta placed at the origin, while Unity also uses the pivot and
        /// anchors.
        /// </summary>
        public Rect rect => new Rect(0, 0, sizeDelta.x, sizeDelta.y);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(new Coroutine { owner = this, routine = routine });
        public Coroutine StartCoroutine(string methodName) =>
            Engine.Run(new Coroutine { owner = this, name = methodName, routine = (IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null) });
        public void StopCoroutine(string methodName) => Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal float resumeAt;
        internal int frame;
    }

    public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForEndOfFrame { }

    public class Rigidbody : Component { public Vector3 velocity; }
    public class Collider : Component { public bool isTrigger; }
    public class SphereCollider : Collider { public float radius = .5f; }
    public class Collision { public GameObject gameObject; }
    /// <summary>
    /// Play does nothing here, unlike Unity, which plays the default clip.
    /// </summary>
    public class Animation : Component { public void Play() { } }

    public class Material : Object
    {
        public Color color;
        public Material(Color color) { this.color = color; }
        public Material(Material source) { name = source.name; color = source.color; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material own;
        /// <summary>The renderer's own copy of the shared material, made on first use.</summary>
        public Material material => own ??= new Material(sharedMaterial);
        public Color shownColor => (own ?? sharedMaterial).color;
    }

    public class MeshRenderer : Renderer { }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture.name };
    }

    /// <summary>An HTTP GET, done when a coroutine yields it.</summary>
    public class WWW
    {
        readonly System.Threading.Tasks.Task<HttpResponseMessage> request;
        public string error, text;
        public Texture2D texture;

        public WWW(string url)
        {
            var proxy = Environment.GetEnvironmentVariable("http_proxy");
            var handler = new HttpClientHandler { UseProxy = proxy != null, Proxy = proxy == null ? null : new WebProxy(proxy) };
            request = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) }.GetAsync(url);
        }

        internal void Wait()
        {
            try
            {
                // The request blocks here while the yielding coroutine steps, unlike Unity's WWW,
                // which completes in the background over several frames.
                var response = request.Result;
                var bytes = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                text = Encoding.UTF8.GetString(bytes);
                // A PNG's IHDR chunk holds its width and height, big-endian, at bytes 16 and 20.
                if (bytes.Length > 24 && Encoding.ASCII.GetString(bytes, 1, 3) == "PNG")
                    texture = new Texture2D(BigEndian(bytes, 16), BigEndian(bytes, 20));
            }
            catch (Exception e) { error = e.GetBaseException().Message; }
        }

        static int BigEndian(byte[] b, int i) => b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3];
    }

    /// <summary>The stand-in's player loop: scene objects, messages, coroutines, physics and frames of 1/60 s.</summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        public static List<Exception> errors = new List<Exception>();
        public static bool loading, quit;
        static int frame;

        /// <summary>Empties the scene; until Load, new objects are not woken.</summary>
        public static void Reset()
        {
            objects.Clear(); coroutines.Clear(); contacts.Clear(); errors.Clear(); DG.Tweening.Tween.all.Clear();
            Input.keysDown.Clear(); Input.mouseHeld = false;
            Time.time = 0; frame = 0; quit = false; loading = true;
        }

        /// <summary>Scene load: Awake on every active object, in the order they were made.</summary>
        public static void Load()
        {
            loading = false;
            foreach (var g in objects.ToList()) Wake(g);
        }

        internal static void Wake(GameObject g)
        {
            if (loading || !g.activeInHierarchy) return;
            foreach (var b in g.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (var child in g.transform.children.ToList()) Wake(child.gameObject);
        }

        /// <summary>The method of that name, private ones of base classes too.</summary>
        internal static MethodInfo Method(Type type, string name) =>
            type == null ? null : type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) ?? Method(type.BaseType, name);

        /// <summary>A message by name, private methods too; an IEnumerator result runs as a coroutine.</summary>
        public static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var m = Method(b.GetType(), message);
            if (m == null) return;
            try
            {
                if (m.Invoke(b, m.GetParameters().Length == 0 ? null : args) is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
        }

        public static void SendToAll(string message, params object[] args)
        {
            foreach (var b in Behaviours()) Send(b, message, args);
        }

        static List<MonoBehaviour> Behaviours() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        public static void Fail(Exception e)
        {
            errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        internal static Coroutine Run(Coroutine c)
        {
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.frame = frame;
            try
            {
                if (!c.routine.MoveNext()) { coroutines.Remove(c); return; }
            }
            catch (Exception e) { coroutines.Remove(c); Fail(e); return; }
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            if (c.routine.Current is WWW www) www.Wait();
        }

        public static void Frame()
        {
            frame++;
            // Every frame lasts a fixed 1/60 s here, unlike Unity, where deltaTime is the measured
            // length of the last frame.
            Time.deltaTime = 1 / 60f;
            Time.time += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => b.awoken && !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (var b in Behaviours().Where(b => b.started && b.gameObject.activeInHierarchy)) Send(b, "Update");
            foreach (var c in coroutines.ToList())
            {
                if (!c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (coroutines.Contains(c) && c.frame < frame && Time.time >= c.resumeAt) Step(c);
            }
            DG.Tweening.Tween.Update(Time.deltaTime);
            Physics();
            Input.keysDown.Clear();
            foreach (var g in objects.Where(g => g.destroyed).ToList())
            {
                g.transform.parent?.children.Remove(g.transform);
                objects.Remove(g);
            }
        }

        /// <summary>Bodies move by their velocity; a contact that begins sends OnTriggerEnter when either
        /// collider is a trigger, else OnCollisionEnter, to both objects.</summary>
        static void Physics()
        {
            // Bodies move by velocity alone, with no gravity, unlike Unity, where a Rigidbody
            // falls under gravity by default.
            foreach (var body in Object.FindObjectsOfType<Rigidbody>()) body.transform.position += body.velocity * Time.deltaTime;
            var colliders = Object.FindObjectsOfType<SphereCollider>();
            var touching = new HashSet<(Collider, Collider)>();
            foreach (var a in colliders.Where(c => c.GetComponent<Rigidbody>() != null))
                foreach (var b in colliders)
                {
                    if (a.gameObject == b.gameObject || touching.Contains((a, b)) || (a.transform.position - b.transform.position).magnitude >= a.radius + b.radius) continue;
                    touching.Add((a, b));
                    touching.Add((b, a));
                    if (contacts.Contains((a, b)) || a.gameObject.destroyed || b.gameObject.destroyed) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                    else
                    {
                        a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            contacts = touching;
        }

        /// <summary>Instantiate: the prefab's objects and components copied, with references inside it
        /// pointed at the copies.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>();
            var copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is object v && map.TryGetValue(v, out var mapped)) f.SetValue(c, mapped);
            Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { activeSelf = original.activeSelf, tag = original.tag };
            map[original] = g;
            map[original.transform] = g.transform;
            g.transform.SetParent(parent);
            g.transform.localPosition = original.transform.localPosition;
            g.transform.localEulerAngles = original.transform.localEulerAngles;
            g.transform.localScale = original.transform.localScale;
            if (g.transform is RectTransform rt) rt.sizeDelta = ((RectTransform)original.transform).sizeDelta;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var cc = c.Copy();
                cc.gameObject = g;
                if (cc is MonoBehaviour b) b.awoken = b.started = false;
                // The copy's button starts with no listeners here, unlike Unity, which keeps the
                // listeners saved with the prefab.
                if (cc is UI.Button button) button.onClick = new UI.Button.ButtonClickedEvent();
                g.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in original.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }
    }
}
