// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members that the scripts call, plus Engine, the frame loop and scene list that the host drives.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public class Object {
        public string name;

        internal Object Clone() { return (Object)MemberwiseClone(); }

        /// <summary>Copies a GameObject tree; references inside the tree point at the copies.</summary>
        public static Object Instantiate(Object original) {
            // Only a GameObject tree can be copied here. The cast below throws
            // InvalidCastException for a component, whereas Unity copies the component's object
            // and returns the copied component.
            var map = new Dictionary<Object, Object>();
            var copy = ((GameObject)original).Copy(map, null);
            foreach (var o in map.Values) {
                for (var t = o.GetType(); t != null; t = t.BaseType) {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        var value = f.GetValue(o);
                        if (value is Object[] array) {
                            array = (Object[])array.Clone();
                            for (int i = 0; i < array.Length; i++)
                                if (array[i] != null && map.ContainsKey(array[i])) array[i] = map[array[i]];
                            f.SetValue(o, array);
                        } else if (value is Object r && map.ContainsKey(r)) f.SetValue(o, map[r]);
                    }
                }
            }
            copy.name += "(Clone)";
            Engine.roots.Add(copy);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f) { Engine.destroys.Add((obj, Time.time + t)); }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started, live;

        public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }
        public static void print(object message) { Debug.Log(message); }

        /// <summary>Notes whether the object is active, running OnEnable when it becomes so.</summary>
        internal void SetLive(bool active) {
            // Only OnEnable is ever called. Deactivating calls no OnDisable here, unlike Unity.
            bool was = live;
            live = active;
            if (active && !was) Call("OnEnable");
        }

        /// <summary>Calls a method of this script by name, private ones too; false when it has none.</summary>
        internal bool Call(string method, params object[] args) {
            var m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return false;
            try {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
            } catch (TargetInvocationException e) {
                Debug.Log(e.InnerException);
            }
            return true;
        }
    }

    public class GameObject : Object {
        public string tag;
        public bool activeSelf = true;
        public Transform transform;
        List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            // Every object here gets a RectTransform, where Unity gives a plain GameObject a
            // Transform.
            transform = AddComponent<RectTransform>();
            Engine.roots.Add(this);
        }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent != null ? transform.parent.gameObject.activeInHierarchy : Engine.roots.Contains(this)); }
        }

        /// <summary>Runs OnEnable on each script that this makes active, as Unity does.</summary>
        public void SetActive(bool value) {
            activeSelf = value;
            foreach (var b in Engine.Walk(this).SelectMany(g => g.components.OfType<MonoBehaviour>())) {
                b.SetLive(b.gameObject.activeInHierarchy);
            }
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        internal IEnumerable<MonoBehaviour> Scripts { get { return components.OfType<MonoBehaviour>().ToList(); } }
        internal void Remove(Component c) { components.Remove(c); }

        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public void SendMessage(string methodName, object value = null) {
            bool received = false;
            foreach (var b in Scripts) received |= b.Call(methodName, value);
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        internal GameObject Copy(Dictionary<Object, Object> map, Transform parent) {
            var copy = (GameObject)Clone();
            map[this] = copy;
            copy.components = components.Select(c => {
                var cc = (Component)c.Clone();
                cc.gameObject = copy;
                if (cc is MonoBehaviour b) b.started = b.live = false;
                map[c] = cc;
                return cc;
            }).ToList();
            copy.transform = (Transform)map[transform];
            copy.transform.parent = parent;
            copy.transform.children = transform.children.Select(c => c.gameObject.Copy(map, copy.transform).transform).ToList();
            return copy;
        }

        /// <summary>Active objects only, as in Unity.</summary>
        public static GameObject Find(string name) {
            return Engine.All().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) {
            return Engine.All().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public class Transform : Component {
        public Transform parent;
        public List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// worldPositionStays is ignored and localPosition is kept as it is, where Unity, given
        /// true, changes it to keep the world position.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays) {
            if (this.parent != null) this.parent.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            this.parent = parent;
            if (parent != null) parent.children.Add(this);
            else Engine.roots.Add(gameObject);
        }

        /// <summary>
        /// Matches direct children by name only; Unity also accepts a path such as a/b.
        /// </summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
    }

    public class RectTransform : Transform {
        public Vector2 offsetMin, offsetMax;
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    /// <summary>Kept in a text file of key=value lines in the working directory.</summary>
    public static class PlayerPrefs {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs {
            get {
                if (prefs == null)
                    prefs = File.Exists(FileName)
                        ? File.ReadAllLines(FileName).Select(l => l.Split('=')).Where(kv => kv.Length == 2).ToDictionary(kv => kv[0].Trim(), kv => int.Parse(kv[1]))
                        : new Dictionary<string, int>();
                return prefs;
            }
        }

        public static int GetInt(string key) { int value; Prefs.TryGetValue(key, out value); return value; }
        /// <summary>
        /// Every SetInt writes the file at once; Unity writes prefs on Save or when the application
        /// quits.
        /// </summary>
        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        static void Save() { File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class Time {
        public static float timeScale = 1, deltaTime, time;
    }

    public static class Application {
        public static int targetFrameRate;
        public static string bundleIdentifier;
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
    }

    public static class AudioListener {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Animator : Behaviour {
        public float speed = 1;
        public string state;
        public void Play(string stateName) { state = stateName; }
    }

    public class SpriteRenderer : Behaviour { }

    public class Sprite : Object {
        public Sprite(string name) { this.name = name; }
    }

    public static class Mathf {
        public static float Ceil(float f) { return (float)System.Math.Ceiling(f); }
    }

    public static class Random {
        static System.Random random = new System.Random();
        /// <summary>
        /// max is never returned, since NextDouble stays below 1; Unity's float Range can return
        /// max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Debug {
        public static void Log(object message) { System.Console.WriteLine(message); }
    }

    public class HeaderAttribute : System.Attribute {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : System.Attribute {
        public SpaceAttribute(float height) { }
    }

    /// <summary>The host's part: the objects of the scene, the frame loop and the scene load.</summary>
    public static class Engine {
        public static List<GameObject> roots = new List<GameObject>();
        internal static List<(MonoBehaviour script, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static string pendingScene;

        public static IEnumerable<GameObject> Walk(GameObject g) {
            return new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Walk(c.gameObject)));
        }

        public static IEnumerable<GameObject> All() { return roots.ToList().SelectMany(Walk); }

        static List<MonoBehaviour> Active() {
            return All().Where(g => g.activeInHierarchy).SelectMany(g => g.Scripts).ToList();
        }

        /// <summary>Drops every object of the scene and has the registered builder make the new one.</summary>
        public static void Load(string scene) {
            roots.Clear();
            invokes.Clear();
            destroys.Clear();
            pendingScene = null;
            SceneManager.builders[scene]();
        }

        /// <summary>
        /// Awake, LateUpdate and OnDisable are never called here, unlike Unity.
        /// </summary>
        public static void Frame() {
            // deltaTime is a fixed 0.02 that ignores Time.timeScale, which in Unity scales it.
            Time.deltaTime = 0.02f;
            Time.time += Time.deltaTime;
            foreach (var b in Active().Where(b => !b.started && b.gameObject.activeInHierarchy)) {
                b.SetLive(true);
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in Active()) b.Call("Update");
            foreach (var i in invokes.Where(i => i.due <= Time.time).ToList()) {
                invokes.Remove(i);
                if (i.script.gameObject.activeInHierarchy) i.script.Call(i.method);
            }
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList()) {
                destroys.Remove(d);
                if (d.obj is Component c) c.gameObject.Remove(c);
                else ((GameObject)d.obj).transform.SetParent(null, false);
                roots.Remove(d.obj as GameObject);
            }
            if (pendingScene != null) Load(pendingScene);
        }

        public static void Run(float seconds) {
            for (float end = Time.time + seconds - 0.01f; Time.time < end; ) Frame();
        }
    }
}

namespace UnityEngine.UI {
    public class Image : Behaviour {
        public Sprite sprite;
    }

    public class Text : Behaviour {
        public string text;
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>The builders that the host registers, by scene name.</summary>
        public static Dictionary<string, System.Action> builders = new Dictionary<string, System.Action>();

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
    }
}
