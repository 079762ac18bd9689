// Stand-in for the Unity engine (namespace UnityEngine): not Unity, only the members that the game's
// scripts and the start call, doing the plain work. Engine, at the end, is the player loop that Unity
// runs and the start drives.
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
        public virtual string name { get; set; }

        /// <summary>
        /// The clone gets only the source's name plus "(Clone)", its tag and the given pose, none
        /// of its components; Unity's Instantiate copies the whole object with all its components.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.Active().SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>
        /// A message that no script answers is ignored silently here; Unity's SendMessage, with its
        /// default options, logs an error when nothing receives it.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(script, methodName, value);
        }

        /// <summary>
        /// Any string serves as a tag here and an unknown one gives null, whereas Unity throws for
        /// a tag not defined in its tag list.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return Engine.Active().FirstOrDefault(o => o.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Engine.Run(routine); }

        public void StartCoroutine(string methodName) { Engine.Run((IEnumerator)Engine.Call(this, methodName), this, methodName); }

        /// <summary>Stops this script's coroutines that StartCoroutine started under that name.</summary>
        public void StopCoroutine(string methodName) { Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position); }

        public void Rotate(float xAngle, float yAngle, float zAngle) { rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        internal System.Numerics.Vector3 numerics { get { return new System.Numerics.Vector3(x, y, z); } }

        /// <summary>
        /// Each part prints at full precision here; Unity's Vector3.ToString rounds each part to a
        /// fixed number of decimals.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Quaternion
    {
        System.Numerics.Quaternion value;

        public static Quaternion identity { get { return new Quaternion { value = System.Numerics.Quaternion.Identity }; } }

        public static Quaternion Euler(float x, float y, float z)
        {
            const float radians = MathF.PI / 180;
            return new Quaternion { value = System.Numerics.Quaternion.CreateFromYawPitchRoll(y * radians, x * radians, z * radians) };
        }

        // Unity's forward is +z; System.Numerics' world matrix faces -z, hence the minus.
        public static Quaternion LookRotation(Vector3 forward)
        {
            var world = System.Numerics.Matrix4x4.CreateWorld(System.Numerics.Vector3.Zero, -System.Numerics.Vector3.Normalize(forward.numerics), System.Numerics.Vector3.UnitY);
            return new Quaternion { value = System.Numerics.Quaternion.CreateFromRotationMatrix(world) };
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion { value = a.value * b.value }; }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var turned = System.Numerics.Vector3.Transform(v.numerics, q.value);
            return new Vector3(turned.X, turned.Y, turned.Z);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float time;
    }

    public enum KeyCode { Escape }

    /// <summary>What the player holds this frame; the start sets it.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        public static readonly HashSet<string> buttons = new HashSet<string>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        static readonly HashSet<string> buttonsLastFrame = new HashSet<string>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !heldLastFrame.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
        /// <summary>
        /// An unknown button name gives false here, as an unknown axis gives 0 below; Unity throws
        /// for names not set up in its input settings.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName) && !buttonsLastFrame.Contains(buttonName); }

        /// <summary>At the end of a frame: what is held now is no longer pressed down in the next one.</summary>
        internal static void EndFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
            buttonsLastFrame.Clear();
            buttonsLastFrame.UnionWith(buttons);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            axes.TryGetValue(axisName, out value);
            return value;
        }
    }

    public static class Mathf
    {
        public static float Floor(float f) { return MathF.Floor(f); }
        public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public enum ScreenOrientation { Portrait, Landscape }

    public static class Screen
    {
        public static ScreenOrientation orientation;
    }

    /// <summary>Kept in PlayerPrefs.txt in folder, written on each Set, as the phone keeps it.</summary>
    public static class PlayerPrefs
    {
        public static string folder = ".";
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string file { get { return Path.Combine(folder, "PlayerPrefs.txt"); } }

        static Dictionary<string, int> Values()
        {
            if (loadedFrom != file)
            {
                values = new Dictionary<string, int>();
                if (File.Exists(file))
                    foreach (var line in File.ReadAllLines(file))
                        values[line.Substring(0, line.LastIndexOf('='))] = int.Parse(line.Substring(line.LastIndexOf('=') + 1));
                loadedFrom = file;
            }
            return values;
        }

        public static int GetInt(string key)
        {
            int value;
            Values().TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Resources
    {
        /// <summary>A file of that name in the game's Resources folder, or null.</summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, path + ".*").Length == 0)
                return null;
            // Returns an empty object carrying only the name, with none of the file's content that
            // Unity would load.
            return new T { name = path };
        }
    }

    public static class Application
    {
        public static int loadedLevel { get { return Engine.sceneIndex; } }

        public static void LoadLevel(string name)
        {
            int index = Engine.scenes.FindIndex(scene => scene.name == name);
            if (index < 0)
                Debug.LogError("Scene '" + name + "' is not in the build");
            else
                LoadLevel(index);
        }

        public static void LoadLevel(int index) { Engine.pending = index; }

        /// <summary>
        /// Only prints the address; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Engine.quit = true;
        }
    }

    public class Canvas : Behaviour { }
    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }
    public class Collider : Component { }

    public class SkinnedMeshRenderer : Component
    {
        public Material material;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>An impulse on a body of mass 1; a kinematic body does not move.</summary>
        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            // The velocity changes at once and never moves the body, as no physics step runs;
            // Unity applies the force in its next physics step and moves bodies by their velocity.
            if (!isKinematic)
                velocity = velocity + new Vector3(x, y, z);
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        public bool loop;

        public void Play() { Debug.Log("Play " + (clip == null ? "nothing" : clip.name)); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("PlayClipAtPoint " + clip.name); }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public string playing;
        public void Play(string animation) { playing = animation; }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A Java object on the phone: an Intent keeps what its setters set.</summary>
    public class AndroidJavaObject
    {
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public AndroidJavaObject(string className) { }

        /// <summary>setX(value) sets field X; putExtra(name, value) adds an extra.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "putExtra")
                fields[(string)args[0]] = args[0] + "=" + args[1];
            else
                fields[methodName.Substring("set".Length)] = args[0];
            return (T)(object)this;
        }

        /// <summary>
        /// Prints the method name and what the Intent passed first holds, rather than calling the
        /// Java method on the device.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            var intent = (AndroidJavaObject)args[0];
            Console.WriteLine(methodName + " " + string.Join(" ", intent.fields.Values));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>UnityPlayer.currentActivity is the game's activity; Intent.ACTION_X is "android.intent.action.X", EXTRA_X "android.intent.extra.X".</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            string[] parts = fieldName.Split('_', 2);
            return (T)(object)("android.intent." + parts[0].ToLowerInvariant() + "." + parts[1]);
        }
    }

    /// <summary>
    /// The player loop: scenes by build order, Start once before a script's first Update, then the
    /// coroutines; a scene loads at the end of the frame, and statics live on.
    /// </summary>
    public static class Engine
    {
        public static readonly List<(string name, Action build)> scenes = new List<(string name, Action build)>();
        public static int sceneIndex = -1;
        public static bool quit;
        public static List<GameObject> objects = new List<GameObject>();
        internal static int pending = -1;
        internal static List<(IEnumerator body, float resumeAt, MonoBehaviour owner, string name)> routines = new List<(IEnumerator body, float resumeAt, MonoBehaviour owner, string name)>();

        public static string sceneName { get { return scenes[sceneIndex].name; } }

        public static List<GameObject> Active() { return objects.Where(o => o.activeSelf).ToList(); }

        /// <summary>Runs one frame of that many seconds; true when it loaded a scene.</summary>
        public static bool Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            // Only Start and Update are sent; Unity also sends Awake and OnEnable before Start,
            // FixedUpdate on physics steps and LateUpdate each frame.
            foreach (var script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (var script in Scripts().Where(s => s.started))
                Call(script, "Update");
            var due = routines.Where(r => Time.time >= r.resumeAt).ToList();
            routines.RemoveAll(due.Contains);
            foreach (var routine in due)
                Run(routine.body, routine.owner, routine.name);
            Input.EndFrame();
            if (pending < 0)
                return false;
            sceneIndex = pending;
            pending = -1;
            // Every object of the old scene is dropped; Unity keeps those marked with
            // DontDestroyOnLoad.
            objects = new List<GameObject>();
            routines.Clear();
            scenes[sceneIndex].build();
            return true;
        }

        static List<MonoBehaviour> Scripts()
        {
            return Active().SelectMany(o => o.components).OfType<MonoBehaviour>().Where(s => s.enabled).ToList();
        }

        /// <summary>Runs a coroutine to its next yield, and keeps it until its wait is over.</summary>
        internal static void Run(IEnumerator body, MonoBehaviour owner = null, string name = null)
        {
            try
            {
                if (!body.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            // Any other yielded value, a nested coroutine included, counts as a wait of zero
            // seconds; Unity waits for a yielded coroutine to finish.
            var wait = body.Current as WaitForSeconds;
            routines.Add((body, Time.time + (wait == null ? 0 : wait.seconds), owner, name));
        }

        /// <summary>Calls a script's message by name, private ones too; an exception is logged, as Unity does.</summary>
        public static object Call(object target, string methodName, params object[] args)
        {
            var method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }
    }
}
