// Stand-in for the game engine's runtime (the engine is not here): the frame loop that the player
// runs, time, input, screen, application, resources with blank placeholders, scenes, render
// settings and the GUI box.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {
    /// <summary>The frame loop, run by the player one frame a call.</summary>
    public static class EngineLoop {
        /// <summary>
        /// Only these messages are ever sent; Unity's Awake, OnEnable and OnDisable, among others,
        /// never reach a behaviour in this stub.
        /// </summary>
        private enum Msg { Start, FixedUpdate, Update, LateUpdate, OnPreCull, OnPreRender, OnPostRender, OnGUI, OnDestroy, Count }

        internal static List<GameObject> objects = new List<GameObject>();
        private static List<Camera> cameras = new List<Camera>();
        private static List<MonoBehaviour> unstarted = new List<MonoBehaviour>();
        private static List<MonoBehaviour>[] receivers = new List<MonoBehaviour>[(int)Msg.Count];
        private static Dictionary<Type, MethodInfo[]> methods = new Dictionary<Type, MethodInfo[]>();
        private static List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        private static List<KeyValuePair<Action, double>> later = new List<KeyValuePair<Action, double>>();
        private static double fixedTime;
        private static string pendingScene;
        private static TextWriter output = Console.Out;

        /// <summary>Game time in seconds.</summary>
        public static double time;

        /// <summary>Builds the named scene; the player sets it.</summary>
        public static Action<string> sceneBuilder;

        static EngineLoop() {
            for (int i = 0; i < receivers.Length; i++) receivers[i] = new List<MonoBehaviour>();
        }

        public static void SetOutput(TextWriter w) { output = w; }

        public static void Print(string line) {
            output.WriteLine("[" + time.ToString("F2", CultureInfo.InvariantCulture) + "] " + line);
        }

        /// <summary>An object that stands for missing art, in the scene.</summary>
        public static GameObject Placeholder(string name) {
            return new GameObject(name) { placeholder = true };
        }

        public static void SetInput(Touch[] touches, KeyCode[] keysUp) {
            Input.touches = touches;
            Input.keysUp = keysUp;
        }

        /// <summary>Runs an action at the start of a later frame, as an answer from outside comes.</summary>
        internal static void Later(Action a, double seconds = 0) { later.Add(new KeyValuePair<Action, double>(a, time + seconds)); }

        internal static void Add(Component c) {
            if (c is Camera) cameras.Add((Camera)c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            b.messages = Methods(b.GetType());
            unstarted.Add(b);
        }

        public static void LoadScene(string name) { pendingScene = name; }

        /// <summary>One frame: game time advances by 1 / Application.targetFrameRate.</summary>
        public static void Frame() {
            // Unlike Unity, whose deltaTime is measured, each frame here lasts exactly 1 /
            // targetFrameRate, or 1/60 when it is 0 or below, so a run repeats the same times: at
            // 60, three frames advance time by 0.05.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            time += dt;
            List<KeyValuePair<Action, double>> due = later.FindAll(l => l.Value < time);
            later.RemoveAll(l => l.Value < time);
            foreach (KeyValuePair<Action, double> l in due) l.Key();
            StartPending();
            fixedTime += dt;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6) {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send(Msg.FixedUpdate);
                StartPending();
            }
            Time.deltaTime = dt;
            Send(Msg.Update);
            StartPending();
            Send(Msg.LateUpdate);
            foreach (Camera c in cameras.ToArray()) {
                if (c.enabled && !c.destroyed) RenderMessages(c);
            }
            Send(Msg.OnGUI);
            EndOfFrame();
            if (pendingScene != null) {
                string name = pendingScene;
                pendingScene = null;
                foreach (GameObject g in objects.ToArray()) {
                    if (!g.transform.root.gameObject.keep) doomed.Add(new KeyValuePair<Object, double>(g, 0));
                }
                EndOfFrame();
                Print("scene " + name);
                sceneBuilder(name);
            }
        }

        internal static void RenderMessages(Camera c) {
            foreach (Component b in c.gameObject.components.ToArray()) {
                if (!(b is MonoBehaviour)) continue;
                Call((MonoBehaviour)b, Msg.OnPreCull);
                Call((MonoBehaviour)b, Msg.OnPreRender);
                Call((MonoBehaviour)b, Msg.OnPostRender);
            }
        }

        private static bool Live(MonoBehaviour b) {
            return !b.destroyed && b.enabled && !b.gameObject.destroyed;
        }

        private static void StartPending() {
            while (unstarted.Count > 0) {
                MonoBehaviour[] batch = unstarted.ToArray();
                unstarted.Clear();
                foreach (MonoBehaviour b in batch) {
                    if (b.destroyed || b.gameObject.destroyed) continue;
                    if (!b.enabled) {
                        unstarted.Add(b);
                        continue;
                    }
                    b.started = true;
                    for (int i = 1; i < (int)Msg.Count; i++) if (b.messages[i] != null) receivers[i].Add(b);
                    Call(b, Msg.Start);
                }
                if (unstarted.Count == batch.Length) break;
            }
        }

        private static void Send(Msg msg) {
            List<MonoBehaviour> list = receivers[(int)msg];
            int n = list.Count;
            for (int i = 0; i < n; i++) {
                MonoBehaviour b = list[i];
                if (Live(b)) Call(b, msg);
            }
        }

        private static void Call(MonoBehaviour b, Msg msg) {
            MethodInfo m = (b.messages ?? Methods(b.GetType()))[(int)msg];
            if (m == null) return;
            try {
                m.Invoke(b, null);
            } catch (TargetInvocationException e) {
                Exception inner = e.InnerException ?? e;
                Print("exception " + inner.GetType().Name + ": " + inner.Message);
                Console.Error.WriteLine(inner);
            }
        }

        /// <summary>The most-derived declaration of each message, public or not, cached per type.</summary>
        private static MethodInfo[] Methods(Type t) {
            MethodInfo[] m;
            if (methods.TryGetValue(t, out m)) return m;
            m = new MethodInfo[(int)Msg.Count];
            for (int i = 0; i < m.Length; i++) {
                string name = ((Msg)i).ToString();
                for (Type k = t; k != null && k != typeof(MonoBehaviour) && m[i] == null; k = k.BaseType) {
                    m[i] = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                }
            }
            methods[t] = m;
            return m;
        }

        internal static void Destroy(Object o, float t) {
            if (!ReferenceEquals(o, null)) doomed.Add(new KeyValuePair<Object, double>(o, time + t));
        }

        private static void EndOfFrame() {
            if (doomed.Count == 0) return;
            List<KeyValuePair<Object, double>> due = doomed.FindAll(d => d.Value <= time + 1e-6);
            doomed.RemoveAll(d => d.Value <= time + 1e-6);
            bool any = false;
            foreach (KeyValuePair<Object, double> d in due) {
                if (d.Key.destroyed) continue;
                any = true;
                if (d.Key is GameObject) {
                    GameObject g = (GameObject)d.Key;
                    if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                    Kill(g);
                } else if (d.Key is Component && !(d.Key is Transform)) {
                    Component c = (Component)d.Key;
                    c.gameObject.components.Remove(c);
                    Gone(c);
                } else {
                    d.Key.destroyed = true;
                }
            }
            if (!any) return;
            objects.RemoveAll(g => g.destroyed);
            cameras.RemoveAll(c => c.destroyed);
            foreach (List<MonoBehaviour> list in receivers) list.RemoveAll(b => b.destroyed);
        }

        private static void Kill(GameObject g) {
            g.destroyed = true;
            foreach (Component c in g.components) Gone(c);
            foreach (Transform child in g.transform.children) Kill(child.gameObject);
        }

        /// <summary>A destroyed component; a started behaviour gets its OnDestroy.</summary>
        private static void Gone(Component c) {
            c.destroyed = true;
            if (c is MonoBehaviour && ((MonoBehaviour)c).started) Call((MonoBehaviour)c, Msg.OnDestroy);
        }

        /// <summary>Clones a game object with its children and components, into the scene.</summary>
        internal static Object Clone(Object original) {
            if (original is Material) return new Material((Material)original);
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            foreach (Object o in map.Values) {
                if (!(o is MonoBehaviour)) continue;
                // Only public fields that point straight at a cloned object are redirected to its
                // copy; references inside arrays or lists, and private serialized fields, still
                // point at the source, whereas Unity's Instantiate remaps those too.
                foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                    object v = f.GetValue(o);
                    Object mapped;
                    if (v is Object && map.TryGetValue((Object)v, out mapped)) f.SetValue(o, mapped);
                }
            }
            if (original is GameObject) return copy;
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
            GameObject g = new GameObject(source.name) { placeholder = source.placeholder, layer = source.layer };
            map[source] = g;
            map[source.transform] = g.transform;
            if (parent != null) {
                g.transform.parentT = parent;
                parent.children.Add(g.transform);
            }
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components) {
                if (c is Transform || c.destroyed) continue;
                Component k;
                if (c is MonoBehaviour) {
                    k = (Component)Activator.CreateInstance(c.GetType(), true);
                    // Only public instance fields are copied, and by reference, so a copy shares
                    // the source's arrays and lists; Unity copies every serialized field, private
                    // ones marked for serialization included, by value.
                    foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
                        f.SetValue(k, f.GetValue(c));
                    }
                } else {
                    k = (Component)c.ShallowCopy();
                    if (k is Renderer) ((Renderer)k).CopyMaterials();
                }
                map[c] = k;
                g.Attach(k);
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }
    }

    public static class Time {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Only these two key codes exist here, so parsing any other key name throws; Escape has the
    /// same value as in Unity.
    /// </summary>
    public enum KeyCode { None, Escape = 27 }

    public struct Touch {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input {
        public static Touch[] touches { get; internal set; } = new Touch[0];
        internal static KeyCode[] keysUp = new KeyCode[0];
        public static bool GetKeyUp(KeyCode k) { return Array.IndexOf(keysUp, k) >= 0; }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application {
        public static int targetFrameRate = -1;
        /// <summary>The data folder the player is given.</summary>
        public static string persistentDataPath { get; set; } = ".";
        /// <summary>This machine has no internet; only a test's own call can set it reachable.</summary>
        public static NetworkReachability internetReachability { get; private set; } = NetworkReachability.NotReachable;
        public static void SetReachableForTest(bool value) { internetReachability = value ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
    }

    public static class Screen {
        /// <summary>
        /// A fixed 1920 by 1080 screen, where Unity reports the real window's size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
    }

    public static class Debug {
        public static void Log(object message) { EngineLoop.Print(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Printed exactly as Log is, with nothing marking it as an error, unlike Unity's console.
        /// </summary>
        public static void LogError(object message) { Log(message); }
    }

    /// <summary>There is no art: each load answers a blank placeholder asset, the same for the same path.</summary>
    public static class Resources {
        private static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) {
            // The asset type is guessed from the path: a Sounds/ or Music/ prefix gives an
            // AudioClip, a path with no slash a Material, any other a GameObject; Unity returns
            // whatever asset is stored there, or null when none is.
            Type t = path.StartsWith("Sounds/") || path.StartsWith("Music/") ? typeof(AudioClip)
                : path.IndexOf('/') < 0 ? typeof(Material) : typeof(GameObject);
            return Load(path, t);
        }

        public static Object Load(string path, Type type) {
            Object o;
            string key = type.Name + ":" + path;
            if (loaded.TryGetValue(key, out o)) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(GameObject)) {
                o = new GameObject(name, false) { placeholder = true };
            } else {
                o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
            }
            loaded[key] = o;
            return o;
        }
    }

    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

    public static class RenderSettings {
        public static bool fog;
        public static Color fogColor;
        public static FogMode fogMode;
        public static float fogStartDistance;
        public static float fogEndDistance;
        public static Color ambientLight;
        public static float ambientIntensity;
        public static Rendering.AmbientMode ambientMode;
        public static Material skybox;
    }

    public static class GL {
        public static bool invertCulling;
    }

    public class GUIContent {
        public static GUIContent none = new GUIContent();
    }

    public class GUIStyleState {
        public Texture2D background;
    }

    public class GUIStyle {
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin {
        public GUIStyle box = new GUIStyle();
    }

    public static class GUI {
        public static GUISkin skin = new GUISkin();
        /// <summary>
        /// Draws nothing, where Unity draws a box in the rectangle.
        /// </summary>
        public static void Box(Rect r, GUIContent c) { }
    }
}

namespace UnityEngine.Rendering {
    public enum AmbientMode { Skybox, Trilight, Flat = 3 }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>At the end of the frame the scene's objects go and the player builds the named scene.</summary>
        public static void LoadScene(string name) { EngineLoop.LoadScene(name); }
    }
}
