// Stand-in for the Unity engine (UnityEngine): objects, components, GameObject activation and the
// Transform hierarchy as plain C# objects, with only the members the game's scripts use.
using System.Collections.Generic;

namespace UnityEngine {
    public class Object {
        private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>Copies a GameObject and its components (not its children); the copies wake at once.</summary>
        public static Object Instantiate(Object original) {
            // Only a GameObject can be passed here: a component fails this cast, whereas Unity
            // clones the component's object and returns the copied component.
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.layer = source.layer;
            copy.SetActive(source.activeSelf);
            copy.transform.position = source.transform.position;
            foreach (Component component in source.components) {
                if (component is Transform) {
                    continue;
                }
                Component clone = (Component)component.MemberwiseClone();
                copy.attach(clone);
                Engine.added(clone);
            }
            return copy;
        }

        /// <summary>The components of type T on active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component {
            return Engine.findActive<T>().ToArray();
        }

        public static void Destroy(Object obj) {
            Engine.destroy(obj);
        }

        public static void Destroy(Object obj, float t) {
            Engine.destroyAfter(obj, t);
        }

        public static void DontDestroyOnLoad(Object target) {
            // No scene is ever unloaded in this build, so every object already outlives a load.
        }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() where T : class {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName) {
            gameObject.SendMessage(methodName);
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool engineStarted;
    }

    public sealed class GameObject : Object {
        private readonly List<Component> _components = new List<Component>();
        private bool _activeSelf = true;
        internal bool _destroyed;

        public int layer;

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy {
            get { return _activeSelf && !_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal List<Component> components { get { return _components; } }

        public GameObject(string name) {
            this.name = name;
            transform = new Transform();
            attach(transform);
            Engine.register(this);
        }

        internal void attach(Component component) {
            component.gameObject = this;
            _components.Add(component);
        }

        public void SetActive(bool value) {
            // The stub only stores the flag, whereas Unity runs OnEnable or OnDisable on the
            // object's behaviours inside SetActive.
            _activeSelf = value;
        }

        public T GetComponent<T>() where T : class {
            foreach (Component component in _components) {
                T found = component as T;
                if (found != null) {
                    return found;
                }
            }
            return null;
        }

        /// <summary>A component added while playing wakes at once; one added while the scene is built wakes with the scene.</summary>
        public T AddComponent<T>() where T : Component, new() {
            T component = new T();
            attach(component);
            Engine.added(component);
            return component;
        }

        public void SendMessage(string methodName) {
            foreach (Component component in _components.ToArray()) {
                Engine.send(component, methodName);
            }
        }
    }

    public class Transform : Component {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position {
            // The stub only adds parent positions, unlike Unity, where a parent's rotation and
            // scale also move the child.
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        /// <summary>Reparenting keeps the world position, as in Unity.</summary>
        public Transform parent {
            get { return _parent; }
            set {
                Vector3 world = position;
                if (_parent != null) {
                    _parent._children.Remove(this);
                }
                _parent = value;
                if (value != null) {
                    value._children.Add(this);
                }
                position = world;
            }
        }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index) {
            return _children[index];
        }
    }
}
