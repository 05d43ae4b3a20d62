// Stand-in for the Unity engine: a plain replacement, written from what the game's scripts call, that lets them
// run here. No renderer and no physics: the level host builds the scene, sets the input and drives PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a component is removed, and at once; a GameObject passed here stays in the scene,
        /// unlike Unity, which destroys the whole object with its children after the current Update
        /// loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Component component = obj as Component;
            if (component != null)
                component.gameObject.components.Remove(component);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string can be set as a tag here, whereas Unity throws for a tag the project does not
        /// define.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        /// <summary>
        /// Only sets the flag: no OnEnable or OnDisable runs, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => c.GetType().Name == type);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Awake waits here for PlayerLoop.Load or the next frame, whereas Unity runs Awake inside
        /// AddComponent when the object is active.
        /// </summary>
        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        // calls the method of that name on every script of the object, as the engine's messages do
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (method != null)
                    method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Animation animation { get { return gameObject.animation; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(string type)
        {
            return gameObject.GetComponent(type);
        }
    }

    public class Transform : Component
    {
        Transform mParent;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return mParent; }
            set
            {
                if (mParent != null)
                    mParent.children.Remove(this);
                mParent = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        /// <summary>
        /// World position is only the sum of parent positions here; Unity also applies each
        /// parent's rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(string methodName)
        {
            IEnumerator routine = (IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
            PlayerLoop.Step(new PlayerLoop.Routine { owner = this, name = methodName, body = routine });
        }

        public void StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.Step(new PlayerLoop.Routine { owner = this, body = routine });
        }

        public void StopCoroutine(string methodName)
        {
            PlayerLoop.routines.RemoveAll(r => r.owner == this && r.name == methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            PlayerLoop.routines.RemoveAll(r => r.body == routine);
        }
    }

    // The engine's player loop, as the level host drives it
    public static class PlayerLoop
    {
        public class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public float until;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();

        // a new scene: no objects, no input, time and sound as the engine starts them
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Input.touches.Clear();
            Input.keys.Clear();
            AudioSource.played.Clear();
            AudioListener.volume = 1;
            Application.loadedLevelName = null;
        }

        // the scene is loaded: Awake of every active script
        public static void Load()
        {
            foreach (MonoBehaviour script in Scripts())
                Awake(script);
        }

        // one frame of that many seconds
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                Awake(script);
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in Scripts())
                Call(script, "Update");
            foreach (Routine routine in routines.ToList())
            {
                if (routines.Contains(routine) && Time.time >= routine.until)
                {
                    routines.Remove(routine);
                    Step(routine);
                }
            }
            foreach (MonoBehaviour script in Scripts())
                Call(script, "LateUpdate");
        }

        // runs a coroutine on to its next yield and keeps it until then
        internal static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
                return;
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.until = Time.time + (wait == null ? 0 : wait.seconds);
            routines.Add(routine);
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Awake(MonoBehaviour script)
        {
            if (script.awoken)
                return;
            script.awoken = true;
            Call(script, "Awake");
        }

        static void Call(MonoBehaviour script, string methodName)
        {
            MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (method == null)
                return;
            try
            {
                method.Invoke(script, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }

    public class WaitForSeconds
    {
        public float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public enum KeyCode { Escape }
    public enum TouchPhase { Began, Stationary, Ended }

    public struct Touch
    {
        public Vector3 position;
        public TouchPhase phase;
        public int fingerId;
    }

    // what the player does this frame, set by the level host
    public static class Input
    {
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition = new Vector3(-1, -1, 0);
        public static bool mouseDown, mouseUp;

        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    // a screen point is a point of the HUD's plane: the ray goes straight in from it
    public class Camera : Component
    {
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray { origin = position };
        }
    }

    // a box of one unit around its object
    public class Collider : Component
    {
    }

    public static class Physics
    {
        /// <summary>
        /// Ray direction and z are ignored, and the first matching collider in creation order wins,
        /// where Unity returns the nearest hit along the ray.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit
            {
                collider = PlayerLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider>())
                    .FirstOrDefault(c => c != null && Math.Abs(c.transform.position.x - ray.origin.x) <= 0.5f && Math.Abs(c.transform.position.y - ray.origin.y) <= 0.5f)
            };
            return hit.collider != null;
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

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public class HideInInspector : Attribute
    {
    }

    // kept in memory for as long as the program runs
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key) { return prefs.TryGetValue(key, out object value) ? (int)value : 0; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key) { return prefs.TryGetValue(key, out object value) ? (string)value : ""; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Application
    {
        // the scene last asked for
        public static string loadedLevelName;

        /// <summary>
        /// Only records the name: the current scene keeps running, unlike Unity, which replaces its
        /// objects with those of the new scene.
        /// </summary>
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public class Sprite : Object
    {
    }

    // sprites are the pngs under the game's Assets/Resources, copied beside the program
    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            bool found = File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png"));
            return found && type == typeof(Sprite) ? new Sprite { name = Path.GetFileName(path) } : null;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public Color color = Color.white;
    }

    public class Animation : Component
    {
        // the clip played last
        public string playing;

        public void Play(string animation)
        {
            playing = animation;
        }
    }

    public class AudioClip : Object
    {
    }

    public enum AudioRolloffMode { Logarithmic, Linear }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Component
    {
        // every clip started, in order, as the player hears them
        public static readonly List<AudioClip> played = new List<AudioClip>();

        public AudioClip clip;
        /// <summary>
        /// playOnAwake defaults to true as in Unity, but nothing here plays the clip on awake as
        /// Unity does.
        /// </summary>
        public bool loop, playOnAwake = true, isPlaying;
        public float volume = 1, pitch = 1;
        public AudioRolloffMode rolloffMode;

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
