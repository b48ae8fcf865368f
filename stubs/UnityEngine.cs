// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, maths and services, only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }
        internal virtual bool IsDestroyed => destroyed;
        static bool Alive(Object o) => !(o is null) && !o.IsDestroyed;

        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Instantiate(original, t => { t.position = position; t.rotation = rotation; });
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);
        /// <summary>
        /// Does nothing here; Unity keeps the target alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
        internal Object Copy() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (Type t in components.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActivityChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (Engine.live && activeInHierarchy) Engine.Wake(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Any tag string is accepted, and an unknown one just gives an empty array, unlike Unity,
        /// which throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool IsDestroyed => destroyed || gameObject is null || gameObject.destroyed;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual void Cloned() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.behaviour == this && i.method == methodName);
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.behaviour == this);
        public static void print(object message) => Debug.Log(message);
        internal override void Cloned() { awoken = onEnabled = started = false; }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal float angle;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }
        float WorldAngle => angle + (parentTransform is null ? 0 : parentTransform.WorldAngle);
        public Quaternion rotation { get => new Quaternion(WorldAngle); set => angle += value.angle - WorldAngle; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = new Quaternion(value.z); }
        public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 point) => position + Quaternion.Turn(WorldAngle, Vector3.Scale(lossyScale, point));
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Turn(-WorldAngle, point - position), s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }

        /// <summary>
        /// Only zAngle has an effect; Unity also turns the transform about x and y.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => angle += zAngle;
        public void Translate(float x, float y, float z) => position += Quaternion.Turn(WorldAngle, new Vector3(x, y, z));

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool was = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            float world = WorldAngle;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                angle += world - WorldAngle;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
            }
            Engine.ActivityChanged(gameObject, was);
        }
        internal void Attach(Transform p) { parentTransform = p; p?.children.Add(this); }
        internal override void Cloned() { children = new List<Transform>(); parentTransform = null; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static float Distance(Vector2 a, Vector2 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
    }

    /// <summary>A rotation about the z axis only: the game is flat and turns nothing else.</summary>
    public struct Quaternion
    {
        internal float angle;
        internal Quaternion(float degrees) { angle = degrees; }
        public static Quaternion identity => new Quaternion(0);
        /// <summary>
        /// x and y are always 0, and z is wrapped into 0 to 360.
        /// </summary>
        public Vector3 eulerAngles => new Vector3(0, 0, ((angle % 360) + 360) % 360);
        /// <summary>
        /// Only the x and y parts of each direction count, giving a turn about z alone; Unity's
        /// result can turn about any axis.
        /// </summary>
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection) =>
            new Quaternion((float)((Math.Atan2(toDirection.y, toDirection.x) - Math.Atan2(fromDirection.y, fromDirection.x)) * 180 / Math.PI));
        internal static Vector3 Turn(float degrees, Vector3 v)
        {
            double r = degrees * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
            return new Vector3((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c), v.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public struct Bounds
    {
        public Vector3 center, extents;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
        public Vector3 min => center - extents;
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)(Math.PI / 180);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;

        /// <summary>Critically damped spring towards target, over about smoothTime seconds.</summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            smoothTime = Math.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime, x = omega * Time.deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float temp = (currentVelocity + omega * change) * Time.deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if (target - current > 0 == output > target)
            {
                output = target;
                currentVelocity = (output - target) / Time.deltaTime;
            }
            return output;
        }
    }

    public static class Random
    {
        internal static System.Random generator = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => Engine.FrameTime;
    }

    public static class Debug
    {
        /// <summary>
        /// Always false here; Unity gives true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Engine.Print(message?.ToString());
        public static void LogException(Exception exception) => Engine.Print(exception.ToString());
    }

    public enum RuntimePlatform { OSXEditor, IPhonePlayer, LinuxPlayer }
    public enum SystemLanguage { English, French }
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// A fixed value; Unity returns the version set for the project.
        /// </summary>
        public static string version => "1.0";
        public static SystemLanguage systemLanguage =>
            (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("fr") ? SystemLanguage.French : SystemLanguage.English;
        public static void OpenURL(string url) => Debug.Log("[Application] OpenURL " + url);
        public static void Quit() { Debug.Log("[Application] Quit"); Engine.quit = true; }
    }

    public static class Screen
    {
        /// <summary>This machine has no screen: a phone's width in pixels, which a test or try may change.</summary>
        public static int width = 1080;
    }

    public static class SystemInfo
    {
        public static string deviceName => Environment.MachineName;
        public static string operatingSystem => System.Runtime.InteropServices.RuntimeInformation.OSDescription;
    }

    /// <summary>Kept in the JSON file that UseFile names, or in memory when none is named.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>For the start (not Unity API): loads and from now on saves to this file.</summary>
        public static void UseFile(string path)
        {
            file = path;
            values = new Dictionary<string, object>();
            if (path == null || !File.Exists(path)) return;
            foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)))
                values[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
        }

        static void Save()
        {
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllText(file, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        /// <summary>
        /// Writes the whole file on every SetInt, SetString and DeleteKey; Unity writes to disk
        /// only on PlayerPrefs.Save or on quitting.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetString(string key, string value) { values[key] = value; Save(); }
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
    }

    public enum KeyCode { Space, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    public static class Input
    {
        internal static List<Touch> touches = new List<Touch>();
        internal static KeyCode? key;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// Only the single key held in key counts as pressed; Unity tracks each key separately.
        /// </summary>
        public static bool GetKeyDown(KeyCode k) => key == k;
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class Coroutine : YieldInstruction { }

    public class Sprite : Object { }
    public class Material : Object { public Color color = Color.white; }

    public class Renderer : Component
    {
        /// <summary>The sprite's size in world units at scale 1, given by the scene (not Unity API).</summary>
        public Vector2 size;
        public Material material = new Material();
        public int sortingOrder;
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                // A box around the unrotated sprite, because rotation is ignored, whereas Unity's
                // bounds enclose the rotated sprite.
                return new Bounds(transform.position, new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0));
            }
        }
        internal override void Cloned() { material = (Material)material.Copy(); }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class TextMesh : Component { public string text = ""; }
    public class Canvas : Behaviour { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>
        /// Ignores whether the camera is enabled; Unity's Camera.main skips disabled cameras.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only logs and sets isPlaying, which stays true until Stop; in Unity it turns false when
        /// the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; Debug.Log("[Sound] " + name + (mute ? " (muted)" : "")); }
        public void Stop() => isPlaying = false;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Requires a public parameterless constructor and runs no Awake or OnEnable, which Unity
        /// calls on a new ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>HomePanel imports this namespace and calls nothing in it.</summary>
    public static class SceneManager { }
}
