// Stand-in for the Unity engine: objects, components, transforms and the scene they live in.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
#pragma warning disable CS0660, CS0661 // Equals stays by reference, for the engine's own sets.
    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : (object)a == b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Removes a GameObject with its children, or a component, at the end of the frame.</summary>
        public static void Destroy(Object obj) {
            if (obj != null) Host.doomed.Add(obj);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.rotation = rotation;
            copy.transform.position = position;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent) {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.parent = parent;
            foreach (Component component in original.components) {
                // A shallow copy: fields pointing into the original's hierarchy still point at the
                // original's objects, whereas Unity's Instantiate repoints them to the matching
                // copies.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform) Copy(child.gameObject, copy.transform);
            return copy;
        }

        public static Object[] FindObjectsOfType(System.Type type) => Host.scene.Where(type.IsInstanceOfType).ToArray();
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A new GameObject joins the scene.</summary>
        public GameObject(string name) {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
        /// <summary>
        /// The transform is not kept in components, so GetComponent&lt;Transform&gt;() gives null
        /// here, unlike Unity, which returns the object's Transform.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject Find(string name) => Host.scene.FirstOrDefault(g => g.name == name);
        public static GameObject FindWithTag(string tag) => Host.scene.FirstOrDefault(g => g.tag == tag);
        /// <summary>
        /// An undefined tag gives an empty array here; Unity throws a UnityException for a tag that
        /// is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.scene.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        /// <summary>The physics step's work for this component, if it moves by itself.</summary>
        internal virtual void Step() { }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    /// <summary>A script: the engine calls its Start, Update and trigger methods by name, private ones too.</summary>
    public class MonoBehaviour : Behaviour {
        internal bool started;
        internal void Send(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    public class Transform : Component, IEnumerable {
        Vector3 at;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Setting rotation turns only this transform, leaving children's positions and rotations
        /// alone, unlike Unity, where children turn with the parent; localScale likewise does not
        /// scale children.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>The position in the world; the children move with it.</summary>
        public Vector3 position {
            get => at;
            set {
                Vector3 move = value - at;
                at = value;
                foreach (Transform child in children) child.position += move;
            }
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;
        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle) {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public static class Time {
        static long frames;
        /// <summary>
        /// Fixed at 1/60 s whatever real time passes; Unity's deltaTime follows the real length of
        /// each frame.
        /// </summary>
        public static float deltaTime => 1 / 60f;
        public static float time => frames / 60f;
        internal static void Advance() => frames++;
    }

    public static class Input {
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
        /// <summary>
        /// An axis never set reads 0 here; Unity throws an ArgumentException for an axis not set up
        /// in its Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !heldBefore.Contains(buttonName);
    }

    /// <summary>The host's part of the engine: the scene, the gamepad and the frame.</summary>
    public static class Host {
        internal static List<GameObject> scene = new List<GameObject>();
        internal static HashSet<Object> doomed = new HashSet<Object>();

        public static void Clear() {
            scene.Clear();
            doomed.Clear();
            Physics.touching.Clear();
        }

        /// <summary>Keeps a prefab and its children out of the scene.</summary>
        public static void Prefab(GameObject prefab) {
            scene.Remove(prefab);
            foreach (Transform child in prefab.transform) Prefab(child.gameObject);
        }

        /// <summary>Holds these axes and buttons, all others at rest.</summary>
        public static void SetGamepad(Dictionary<string, float> axes, IEnumerable<string> buttons) {
            Input.axes = axes;
            Input.held = new HashSet<string>(buttons);
        }

        public static void Frame() {
            Time.Advance();
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started && s.enabled).ToList()) {
                script.started = true;
                script.Send("Start");
            }
            foreach (Component component in scene.SelectMany(g => g.components).ToList()) component.Step();
            Physics.Triggers();
            foreach (MonoBehaviour script in Scripts().Where(s => s.started).ToList()) {
                if (script.enabled) script.Send("Update");
            }
            foreach (Object obj in doomed) Remove(obj);
            doomed.Clear();
            Input.heldBefore = new HashSet<string>(Input.held);
        }

        static IEnumerable<MonoBehaviour> Scripts() => scene.SelectMany(g => g.components.OfType<MonoBehaviour>());

        static void Remove(Object obj) {
            obj.destroyed = true;
            if (obj is Component component) {
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject gameObject = (GameObject)obj;
            scene.Remove(gameObject);
            gameObject.components.ForEach(c => c.destroyed = true);
            foreach (Transform child in gameObject.transform) Remove(child.gameObject);
            gameObject.transform.parent = null;
        }
    }

    public struct Color {
        public float r, g, b, a;
        public static Color green => new Color { g = 1, a = 1 };
        public static Color red => new Color { r = 1, a = 1 };
    }

    public static class Debug {
        /// <summary>Draws nothing: there is no scene view.</summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public class Material : Object { }

    public class Renderer : Component {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public static class Resources {
        /// <summary>An AudioClip named after Resources/path.wav beside the program, or null where there is none.</summary>
        public static Object Load(string path) =>
            System.IO.File.Exists(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".wav"))
                ? new AudioClip { name = System.IO.Path.GetFileName(path) } : null;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float pitch = 1;
        /// <summary>Prints what plays, for there is no speaker.</summary>
        public void Play() {
            if (clip != null) System.Console.WriteLine($"{name} plays {clip.name}");
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text = "";
    }
}
