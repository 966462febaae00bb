// Stand-in for the Unity engine's objects, messages, frame loop and input: one world in one process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal bool destroyed;

        // A destroyed object equals null and converts to false, as in Unity.
        public static bool operator ==(Object a, Object b) => Alive(a) ? (object)a == b : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object obj) => Alive(obj);
        private static bool Alive(Object obj) => (object)obj != null && !obj.destroyed;

        // Copies the whole GameObject of original, children and components, points every field
        // that referred into the original at its copy, and returns the copy of original.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject root = original as GameObject ?? (original as Component).gameObject;
            // Copies keep the original's name here, whereas Unity adds "(Clone)" to it.
            var copies = root.Tree().SelectMany(g => g.components.Prepend<Object>(g)).ToDictionary(o => o, o => (Object)o.MemberwiseClone());
            object Map(object value) => value is Object o && copies.ContainsKey(o) ? copies[o] : value;
            foreach (Object copy in copies.Values)
            {
                foreach (FieldInfo field in copy.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object value = field.GetValue(copy);
                    if (value is IList list && field.FieldType.IsGenericType)
                    {
                        var copyList = (IList)Activator.CreateInstance(field.FieldType);
                        foreach (object item in list)
                        {
                            copyList.Add(Map(item));
                        }
                        value = copyList;
                    }
                    field.SetValue(copy, Map(value));
                }
            }
            var rootCopy = (GameObject)copies[root];
            // The copy is always made active here, whereas in Unity a copy of an inactive object
            // stays inactive.
            rootCopy.active = true;
            rootCopy.transform.localPosition = position;
            rootCopy.transform.localRotation = rotation;
            Engine.objects.AddRange(copies.Values.OfType<GameObject>());
            // Awake goes to every copied behaviour, inactive children too, whereas Unity wakes
            // only active ones.
            copies.Values.OfType<MonoBehaviour>().ToList().ForEach(b => Engine.Send(b, "Awake"));
            return (T)copies[original];
        }

        // Destroys a GameObject with its children at the end of the frame, or t seconds later.
        public static void Destroy(GameObject obj, float t = 0)
        {
            // Only GameObjects can be destroyed here, whereas Unity's Destroy also takes a single
            // component.
            Engine.destroys.Add((obj, Time.time + t));
        }

        internal static void DestroyNow(GameObject root)
        {
            if (root)
            {
                root.transform.parent?.children.Remove(root.transform);
                foreach (GameObject gameObject in root.Tree().ToList())
                {
                    gameObject.components.ForEach(c => Engine.Send(c, "OnDestroy"));
                    gameObject.components.ForEach(c => c.destroyed = true);
                    gameObject.destroyed = true;
                    Engine.objects.Remove(gameObject);
                }
            }
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        // A prefab is set inactive: it and its children get no messages.
        internal bool Live => active && !destroyed && (transform.parent == null || transform.parent.gameObject.Live);

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        public T AddComponent<T>() where T : Component, new()
        {
            // No Awake is sent here, whereas Unity runs Awake at once when a component is added to
            // an active object.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => active = value;

        /// <summary>
        /// An unknown tag gives an empty array here, whereas Unity throws for a tag that is not
        /// defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.Live && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            float next = Time.time + time;
            Engine.repeats.Add(() =>
            {
                if (Time.time >= next)
                {
                    next += repeatRate;
                    Engine.Send(this, methodName);
                }
            });
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Vector3 position
        {
            // Parents' scale plays no part, as this Transform has no scale, whereas Unity's
            // position includes it.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : parent.rotation.Inverse * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : parent.rotation.Inverse * value;
        }

        public Vector3 localEulerAngles
        {
            // This property is write-only here, whereas Unity's localEulerAngles can also be read.
            set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        // Turns about the transform's own axes.
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        // Keeps the world pose; children move with their parent from then on.
        public void SetParent(Transform newParent)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = worldPosition;
            rotation = worldRotation;
        }
    }

    public class Camera : Component
    {
        public bool orthographic;

        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").FirstOrDefault()?.GetComponent<Camera>();
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame lasts exactly 0.02 s here, whereas Unity's deltaTime varies; with Time.time
        /// set to frame × 0.02, frame 50 falls at 1.00 s.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode
    {
        F,
        Mouse0
    }

    // One line of text a frame: keys pressed this frame (Jump, F, Mouse0) and axes with their
    // values (Vertical 1, Mouse X 30), separated by commas.
    public static class Input
    {
        internal static List<string> keys = new List<string>();
        private static Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void Read(string line)
        {
            keys.Clear();
            axes.Clear();
            foreach (string item in line.Split(',').Select(i => i.Trim()).Where(i => i != ""))
            {
                int space = item.LastIndexOf(' ');
                if (space > 0 && float.TryParse(item.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                {
                    axes[item.Substring(0, space)] = value;
                }
                else
                {
                    keys.Add(item);
                }
            }
        }

        public static bool GetButtonDown(string buttonName) => keys.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key.ToString());
        public static bool GetMouseButtonDown(int button) => keys.Contains("Mouse" + button);
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    // The engine's own loop: the world's objects and the frames that send their messages.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(GameObject obj, float due)> destroys = new List<(GameObject, float)>();
        internal static List<Action> repeats = new List<Action>();
        private static int frame;

        // Empties the world and sets the clock and cursor back.
        public static void Reset()
        {
            objects.Clear();
            destroys.Clear();
            repeats.Clear();
            Physics.contacts.Clear();
            frame = 0;
            Time.time = 0;
            Cursor.lockState = CursorLockMode.None;
        }

        // Runs one input line: one frame, or N frames after a count N, keys pressed in the first.
        public static void Run(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            bool counted = int.TryParse(words[0], out int count);
            Input.Read(counted ? (words.Length > 1 ? words[1] : "") : line);
            for (int i = 0; i < (counted ? count : 1); i++)
            {
                Frame();
                Input.keys.Clear();
            }
        }

        private static void Frame()
        {
            Time.time = ++frame * Time.deltaTime;
            foreach (MonoBehaviour behaviour in All<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            Physics.Step();
            All<MonoBehaviour>().ForEach(b => Send(b, "Update"));
            repeats.ToList().ForEach(r => r());
            foreach (var due in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(due);
                Object.DestroyNow(due.obj);
            }
        }

        internal static List<T> All<T>() => objects.Where(g => g.Live).SelectMany(g => g.components.OfType<T>()).ToList();

        // Calls a message method by name, private ones too, unless the receiver is destroyed.
        internal static void Send(Component receiver, string message, params object[] args)
        {
            if (receiver)
            {
                receiver.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(receiver, args);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
    }

    // One scene: moving an object into it changes nothing.
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene();
        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
        }
    }
}
