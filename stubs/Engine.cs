// Stand-in for Unity (UnityEngine): the frame loop that a host (the example or a test) drives in
// place of the engine, with time, keys, coroutines, timed destroys and scene loads. Written for
// this project's scripts; it is not the engine.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// For the host only: the scene list, prefabs, and one call a frame.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// The scene names in build order.
        /// </summary>
        public static string[] scenes = new string[0];
        public static float frameTime = 0.02f;
        internal const float fixedStep = 0.02f;

        internal static List<GameObject> objects = new List<GameObject>();
        internal static double clock;
        internal static double audioClock;
        internal static HashSet<string> held = new HashSet<string>();
        internal static HashSet<string> heldBefore = new HashSet<string>();
        private static List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        private static Dictionary<Object, double> destroys = new Dictionary<Object, double>();
        internal static AsyncOperation sceneToLoad;

        /// <summary>
        /// Empties the scene and sets time, keys and the screen back, with scene 0 active.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            held.Clear();
            heldBefore.Clear();
            sceneToLoad = null;
            clock = audioClock = 0;
            frameTime = fixedStep;
            Time.timeScale = 1;
            Time.timeSinceLevelLoad = 0;
            Screen.fullScreen = false;
            SceneManager.active = new Scene(0);
        }

        /// <summary>
        /// A GameObject kept out of the scene, to be instantiated.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name);
            g.prefab = true;
            return g;
        }

        /// <summary>
        /// Runs frames with these keys held, by Unity's key names.
        /// </summary>
        public static void Frames(int count, params string[] keys)
        {
            for (int i = 0; i < count; i++)
            {
                Frame(keys);
            }
        }

        /// <summary>
        /// Runs one frame with these keys held, by Unity's key names.
        /// </summary>
        public static void Frame(params string[] keys)
        {
            heldBefore = held;
            held = new HashSet<string>(keys);
            float scaled = frameTime * Time.timeScale;
            Time.unscaledDeltaTime = frameTime;
            Time.timeSinceLevelLoad += scaled;
            clock += scaled;
            audioClock += frameTime;

            List<MonoBehaviour> scripts = Live().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            // Coroutines started during this frame go on from the next.
            List<(MonoBehaviour owner, IEnumerator routine)> running = coroutines.ToList();
            foreach (MonoBehaviour m in scripts.Where(m => !m.started))
            {
                if (m.live)
                {
                    m.started = true;
                    m.Call("Start");
                }
            }
            if (Time.timeScale > 0)
            {
                Time.deltaTime = fixedStep;
                foreach (MonoBehaviour m in scripts)
                {
                    Send(m, "FixedUpdate");
                }
                foreach (Rigidbody2D body in Live().SelectMany(g => g.GetComponents<Rigidbody2D>()))
                {
                    body.Step();
                }
            }
            Time.deltaTime = scaled;
            foreach (MonoBehaviour m in scripts)
            {
                Send(m, "Update");
            }
            foreach ((MonoBehaviour owner, IEnumerator routine) c in running)
            {
                if (!c.owner.live || !c.routine.MoveNext())
                {
                    coroutines.Remove(c);
                }
            }
            foreach (KeyValuePair<Object, double> due in destroys.Where(d => d.Value <= clock + 1e-4).ToList())
            {
                destroys.Remove(due.Key);
                due.Key.Kill();
            }
            if (sceneToLoad != null)
            {
                LoadNow();
            }
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => g.inScene && g.activeInHierarchy).ToList();
        }

        private static void Send(MonoBehaviour m, string message)
        {
            if (m.live && m.started)
            {
                m.Call(message);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // It runs to its first yield now, and goes on from there in the next frames.
            if (routine.MoveNext())
            {
                coroutines.Add((owner, routine));
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            double due = clock + t;
            if (!destroys.TryGetValue(obj, out double before) || due < before)
            {
                destroys[obj] = due;
            }
        }

        private static void LoadNow()
        {
            AsyncOperation load = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null && g.inScene).ToList())
            {
                g.Kill();
            }
            destroys.Clear();
            Time.timeSinceLevelLoad = 0;
            SceneManager.active = new Scene(load.index);
            load.isDone = true;
            SceneManager.Loaded(SceneManager.active);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime { get { return Engine.fixedStep; } }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum KeyCode
    {
        Space,
        LeftShift,
        Return,
        Escape
    }

    /// <summary>
    /// Keys are read from what the host holds in the frame; a key is down in the frame it starts
    /// being held.
    /// </summary>
    public static class Input
    {
        public static bool GetKey(string name)
        {
            return Engine.held.Contains(name);
        }

        public static bool GetKeyDown(string name)
        {
            return GetKey(name) && !Engine.heldBefore.Contains(name);
        }

        public static bool GetKey(KeyCode key)
        {
            return GetKey(Name(key));
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(Name(key));
        }

        private static string Name(KeyCode key)
        {
            return key == KeyCode.LeftShift ? "left shift" : key.ToString().ToLowerInvariant();
        }
    }
}
