// Stand-in for Unity (UnityEngine): objects, game objects, components and scripts, with the
// messages that the engine sends to scripts by name. Written for this project's scripts; it is
// not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Object, this one overloads neither == nor the bool conversion, so a reference
    /// to a destroyed object is still not null here, where Unity compares it equal to null.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        internal bool destroyed;

        /// <summary>
        /// Removes the object at the end of the frame, or once t seconds of scaled time have
        /// passed.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.ScheduleDestroy(obj, t);
        }

        public static GameObject Instantiate(GameObject original)
        {
            return original.Copy(original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return original.Copy(position, rotation);
        }

        internal virtual void Kill()
        {
            destroyed = true;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool prefab;
        private bool active = true;

        /// <summary>
        /// The object is in the scene at once; typeof(RectTransform) among the types gives it the
        /// transform of a UI object.
        /// </summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        internal bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool inScene
        {
            get { return !destroyed && !transform.root.gameObject.prefab; }
        }

        public void SetActive(bool value)
        {
            active = value;
            // Only Awake follows here; Unity also sends OnEnable or OnDisable to the scripts when
            // the active state changes.
            Wake();
        }

        public T AddComponent<T>() where T : Component
        {
            Component c = (Component)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m && activeInHierarchy && inScene)
            {
                m.Wake();
            }
            return (T)c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>
        /// Calls the method of that name, private ones included, on every script of this object.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A missing receiver is silently ignored here, and inactive objects get the message
            // too; Unity by default logs an error when no script has the method and sends nothing
            // to inactive objects.
            foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
            {
                m.Call(methodName, value);
            }
        }

        public static GameObject Find(string name)
        {
            // A name is matched whole here; Unity reads a name containing a slash as a path
            // through the hierarchy.
            return Engine.Live().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return Engine.Live().FirstOrDefault(g => g.tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().Where(g => g.tag == tag).ToArray();
        }

        /// <summary>
        /// Runs Awake, once, on each script of this object and its children that is now active in
        /// the scene.
        /// </summary>
        internal void Wake()
        {
            if (!activeInHierarchy || !inScene)
            {
                return;
            }
            foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
            {
                m.Wake();
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.Wake();
            }
        }

        internal override void Kill()
        {
            if (destroyed)
            {
                return;
            }
            base.Kill();
            while (transform.childCount > 0)
            {
                transform.GetChild(transform.childCount - 1).gameObject.Kill();
            }
            // The components stay on the object, so OnDestroy may still read other objects'.
            foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
            {
                m.End();
            }
            transform.parent = null;
            Engine.objects.Remove(this);
        }

        /// <summary>
        /// Copies this object with its children and components; references to parts of this
        /// object point at the copy's parts.
        /// </summary>
        internal GameObject Copy(Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.transform.SetParentField(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.Wake();
            return copy;
        }

        private GameObject CopyTree(Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name; Unity's Instantiate appends "(Clone)" to it.
            GameObject g = new GameObject(name) { tag = tag, layer = layer, active = active };
            map[this] = g;
            g.components.Clear();
            foreach (Component c in components)
            {
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
                if (n is Transform t)
                {
                    g.transform = t;
                }
            }
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.CopyTree(map).transform.parent = g.transform;
            }
            return g;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Lists and dictionaries keep the copy's own fresh ones.
                    if (f.FieldType.IsGenericType && typeof(IEnumerable).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object part))
            {
                return part;
            }
            if (value is Array a)
            {
                Array b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++)
                {
                    b.SetValue(Remap(a.GetValue(i), map), i);
                }
                return b;
            }
            return value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        /// <summary>
        /// Looks on this object first, then depth first through its active children.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            if (!gameObject.activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).GetComponentInChildren<T>();
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found == null && transform.parent != null ? transform.parent.GetComponentInParent<T>() : found;
        }

        public void SendMessageUpwards(string methodName)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                t.gameObject.SendMessage(methodName);
            }
        }

        internal override void Kill()
        {
            gameObject.components.Remove(this);
            (this as MonoBehaviour)?.End();
            base.Kill();
        }
    }

    public class Behaviour : Component
    {
        private bool on = true;

        public virtual bool enabled
        {
            get { return on; }
            // Storing the flag is all this does; in Unity, turning a script on or off also sends
            // OnEnable or OnDisable.
            set { on = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            // The routine starts even when the object is inactive, and nothing is returned; Unity
            // refuses with an error on an inactive object and returns a Coroutine.
            Engine.StartCoroutine(this, routine);
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
        }

        internal bool live
        {
            get { return !destroyed && enabled && gameObject.activeInHierarchy && gameObject.inScene; }
        }

        /// <summary>
        /// Calls this script's method of that name, if it has one, with the value when it takes
        /// one.
        /// </summary>
        internal void Call(string methodName, object value = null)
        {
            (Type, string) key = (GetType(), methodName);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(this, method.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal void End()
        {
            if (awoken && !destroyed)
            {
                Call("OnDestroy");
            }
            destroyed = true;
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class MinAttribute : Attribute
    {
        public MinAttribute(float min)
        {
        }
    }

    public class DisallowMultipleComponent : Attribute
    {
    }

    public class CreateAssetMenu : Attribute
    {
    }
}
