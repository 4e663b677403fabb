// Stand-in for the Unity engine (UnityEngine): the player loop on one simulated clock, and the
// engine's static services the scripts read (Time, Input, Application, Screen, Debug). Engine is
// the stand-in's own entry: the host builds the scene, calls Play, then Frame once a frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<KeyValuePair<float, Object>> _timedDestroys = new List<KeyValuePair<float, Object>>();
        private static readonly Dictionary<string, MethodInfo> _messages = new Dictionary<string, MethodInfo>();
        private static bool _isPlaying;

        /// <summary>Seconds since Play, advanced only by Frame.</summary>
        public static float time;
        public static float deltaTime;

        /// <summary>Exceptions thrown by scripts; like Unity, the loop logs them and goes on.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        internal static void register(GameObject gameObject) {
            _objects.Add(gameObject);
        }

        internal static void added(Component component) {
            if (_isPlaying) {
                send(component, "Awake");
            }
        }

        /// <summary>Wakes every component of the built scene, in the order they were added.</summary>
        public static void Play() {
            _isPlaying = true;
            // Unlike Unity, which wakes only components on active objects, this wakes every
            // component of every registered object, inactive ones included.
            foreach (GameObject gameObject in _objects.ToArray()) {
                foreach (Component component in gameObject.components.ToArray()) {
                    send(component, "Awake");
                }
            }
        }

        /// <summary>Advances the clock, then runs Start (once) and Update on every active behaviour.</summary>
        public static void Frame(float seconds) {
            deltaTime = seconds;
            time += seconds;
            foreach (GameObject gameObject in _objects.ToArray()) {
                foreach (Component component in gameObject.components.ToArray()) {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour == null || !behaviour.enabled || !gameObject.activeInHierarchy) {
                        continue;
                    }
                    if (!behaviour.engineStarted) {
                        behaviour.engineStarted = true;
                        send(behaviour, "Start");
                    }
                    send(behaviour, "Update");
                }
            }
            foreach (KeyValuePair<float, Object> timed in _timedDestroys.ToArray()) {
                if (timed.Key <= time) {
                    _timedDestroys.Remove(timed);
                    destroy(timed.Value);
                }
            }
        }

        internal static List<T> findActive<T>() where T : Component {
            List<T> found = new List<T>();
            foreach (GameObject gameObject in _objects) {
                if (gameObject.activeInHierarchy) {
                    foreach (Component component in gameObject.components) {
                        if (component is T) {
                            found.Add((T)component);
                        }
                    }
                }
            }
            return found;
        }

        internal static void destroyAfter(Object obj, float seconds) {
            _timedDestroys.Add(new KeyValuePair<float, Object>(time + seconds, obj));
        }

        internal static void destroy(Object obj) {
            Component component = obj as Component;
            if (component != null) {
                send(component, "OnDestroy");
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject gameObject = (GameObject)obj;
            if (gameObject._destroyed) {
                return;
            }
            for (int i = gameObject.transform.childCount - 1; i >= 0; i--) {
                destroy(gameObject.transform.GetChild(i).gameObject);
            }
            gameObject.SendMessage("OnDestroy");
            gameObject._destroyed = true;
            gameObject.transform.parent = null;
            _objects.Remove(gameObject);
        }

        /// <summary>Calls a message (Awake, Start, Update, OnLoadCompleted...) by name, private or not, as Unity does.</summary>
        internal static void send(Component component, string methodName) {
            Type type = component.GetType();
            string key = type.FullName + "." + methodName;
            MethodInfo method;
            if (!_messages.TryGetValue(key, out method)) {
                for (Type t = type; method == null && t != null; t = t.BaseType) {
                    method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                _messages[key] = method;
            }
            if (method == null) {
                return;
            }
            try {
                method.Invoke(component, null);
            } catch (TargetInvocationException e) {
                errors.Add(e.InnerException);
                Console.WriteLine("Exception in " + key + ": " + e.InnerException);
            }
        }
    }

    public static class Time {
        /// <summary>
        /// Runs on the simulated clock, advancing only when Frame is called, unlike Unity's, which
        /// counts real seconds since the application started.
        /// </summary>
        public static float realtimeSinceStartup { get { return Engine.time; } }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public static class Application {
        /// <summary>False unless the host plays the editor.</summary>
        public static bool isEditor;
        public static readonly List<string> openedURLs = new List<string>();

        public static bool isWebPlayer { get { return false; } }

        /// <summary>
        /// Only records and prints the URL; unlike Unity, nothing opens.
        /// </summary>
        public static void OpenURL(string url) {
            openedURLs.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public static class Screen {
        /// <summary>
        /// Fixed at 1080 by 720 unless the host sets them, unlike Unity, which reports the actual
        /// display size.
        /// </summary>
        public static int width = 1080;
        public static int height = 720;
    }

    public enum KeyCode {
        Alpha2 = 50,
        Alpha4 = 52,
    }

    public struct Touch {
        public Vector2 position;
    }

    /// <summary>Touches and held keys are set by the host.</summary>
    public static class Input {
        public static Touch[] touches = new Touch[0];
        public static readonly HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();

        public static int touchCount { get { return touches.Length; } }

        public static bool GetKey(KeyCode key) {
            return heldKeys.Contains(key);
        }
    }
}
