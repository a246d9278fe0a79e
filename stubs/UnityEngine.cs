// Stand-in for the Unity engine, which does not run here: only the members that the game and the
// start call. Objects live in one scene, Engine.Frame runs one frame the way the engine orders it,
// and sound and picture only print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// A component passed here is only flagged and keeps working, because Sweep and
        /// activeInHierarchy look only at objects; Unity removes the component from its object.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
            {
                Engine.timed.Add((obj, Engine.clock + t));
            }
            else
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// Passing a component throws an invalid cast here, while Unity keeps that component's
        /// object across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }

        /// <summary>
        /// The copy here is always active and gets no copies of child objects, while Unity's copy
        /// keeps the original's active state and clones its whole hierarchy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(original.name + "(Clone)");
            foreach (Component c in original.components.Skip(1))
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awaken(copy.components);
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.Live().OfType<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.Live().Where(type.IsInstanceOfType).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes here. Unity also calls OnEnable or OnDisable at once, and Awake on
        /// first activation, which here waits for the next frame.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Awake is not called here until the next Awaken or frame, while Unity calls Awake at once
        /// when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// A message that no behaviour has is dropped silently here, while Unity by default logs an
        /// error that the message has no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                b.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step((this, routine));
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        // The engine calls its messages by name, private ones too.
        internal void Call(string method, object value = null)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; private set; }
        private readonly List<Transform> children = new List<Transform>();

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 eulers)
        {
            Rotate(eulers.x, eulers.y, eulers.z);
        }

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion
        {
            x = a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            y = a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            z = a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            w = a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z
        };

        // Turns about z, then x, then y, in degrees.
        public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);

        private static Quaternion Axis(float degrees, float x, float y, float z)
        {
            float s = MathF.Sin(degrees * MathF.PI / 360);
            return new Quaternion { x = x * s, y = y * s, z = z * s, w = MathF.Cos(degrees * MathF.PI / 360) };
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);
        public static Color blue => new Color(0, 0, 1, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f, 1);
        public static Color magenta => new Color(1, 0, 1, 1);
        public static Color cyan => new Color(0, 1, 1, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color operator *(Color c, float f) => new Color(c.r * f, c.g * f, c.b * f, c.a * f);

        public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetColor(string property, Color color) => properties[property] = color;
        public Color GetColor(string property) => properties.TryGetValue(property, out object v) ? (Color)v : default;
        public void SetTexture(string property, Texture texture) => properties[property] = texture;
        public Texture GetTexture(string property) => properties.TryGetValue(property, out object v) ? (Texture)v : null;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    /// <summary>
    /// No physics runs here: velocity is stored but never moves the object, and there is no
    /// gravity, unlike Unity's Rigidbody.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    /// <summary>
    /// There is no collision or trigger detection here; such messages arrive only through
    /// SendMessage.
    /// </summary>
    public class Collider : Component
    {
    }

    public class Collision
    {
    }

    public class ParticleSystem : Component
    {
        // The renderer draws nothing here: the system only counts what it emitted.
        public int particleCount;

        public void Emit(int count)
        {
            particleCount += count;
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Console.WriteLine("Sound: " + clip?.name);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Space
    }

    // Holds what the start sets for the next frame.
    public static class Input
    {
        public static int touchCount;
        public static KeyCode? keyDown;

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed)
        {
            random = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        // Each key is a file in this folder.
        public static string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "glow-ball");

        public static void SetString(string key, string value)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, key), value);
        }

        public static string GetString(string key)
        {
            return HasKey(key) ? File.ReadAllText(Path.Combine(folder, key)) : "";
        }

        public static bool HasKey(string key)
        {
            return File.Exists(Path.Combine(folder, key));
        }

        public static void DeleteKey(string key)
        {
            File.Delete(Path.Combine(folder, key));
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount;
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
    }

    // The listeners of a UI or store event.
    public class Listeners<D> where D : Delegate
    {
        private D listeners;

        public void AddListener(D listener)
        {
            listeners = (D)Delegate.Combine(listeners, listener);
        }

        public void Invoke(params object[] args)
        {
            listeners?.DynamicInvoke(args);
        }
    }

    // The engine's loop, which the start drives.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(Object obj, double at)> timed = new List<(Object, double)>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, double at)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        internal static double clock;

        internal static IEnumerable<Component> Live()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();
        }

        internal static void Awaken(IEnumerable<Component> components)
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                if (!b.awoken && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    b.Call("Awake");
                }
            }
        }

        internal static void Step((MonoBehaviour owner, IEnumerator routine) r)
        {
            if (r.routine.MoveNext())
            {
                routines.Add((r.owner, r.routine, clock + ((r.routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        public static void Frame()
        {
            // Each frame lasts a fixed 1/60 second, or 1/targetFrameRate when that is positive,
            // times timeScale, while Unity measures real time. At targetFrameRate 30 and timeScale
            // 0.5, a frame is 1/60 second again.
            Time.deltaTime = (Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60) * Time.timeScale;
            clock += Time.deltaTime;
            MonoBehaviour[] behaviours = Live().OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
            {
                if (b.gameObject.activeInHierarchy)
                {
                    Awaken(new[] { b });
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started && b.gameObject.activeInHierarchy)
                {
                    b.Call("Update");
                }
            }
            foreach (var r in routines.ToArray())
            {
                bool alive = r.owner.gameObject.activeInHierarchy;
                if (!alive || clock >= r.at)
                {
                    routines.Remove(r);
                    if (alive)
                    {
                        Step((r.owner, r.routine));
                    }
                }
            }
            foreach (var d in timed.Where(d => clock >= d.at).ToArray())
            {
                timed.Remove(d);
                d.obj.destroyed = true;
            }
            Sweep();
            Input.touchCount = 0;
            Input.keyDown = null;
            if (SceneManager.pending is int index)
            {
                SceneManager.pending = null;
                objects.ForEach(g => g.destroyed |= !g.kept);
                Sweep();
                SceneManager.active = index;
                SceneManager.scenes[index]();
                Awaken(Live());
            }
        }

        // What was destroyed leaves the scene at the frame's end, and what had awoken hears OnDestroy.
        private static void Sweep()
        {
            foreach (GameObject g in objects.Where(g => g.destroyed).ToArray())
            {
                objects.Remove(g);
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => b.awoken))
                {
                    b.Call("OnDestroy");
                }
            }
        }

        // Gives a test a clean engine.
        public static void Reset()
        {
            objects.Clear();
            timed.Clear();
            routines.Clear();
            clock = 0;
            Time.timeScale = 1;
            Application.targetFrameRate = -1;
            SceneManager.pending = null;
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
            Purchasing.IAPButton.paying = false;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public readonly Listeners<Action> onClick = new Listeners<Action>();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static int? pending;
        internal static int active;

        // The start registers the code that builds each scene of the build settings.
        public static void AddScene(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = active };
        }
    }
}

namespace UnityEngine.Rendering
{
    internal class Volume
    {
    }
}

namespace TMPro
{
    /// <summary>
    /// Here TextMeshProUGUI derives from UI.Text, so GetComponent&lt;Text&gt; finds it; in TextMesh
    /// Pro it derives from TMP_Text and is not a Text.
    /// </summary>
    public class TextMeshProUGUI : UnityEngine.UI.Text
    {
    }
}
