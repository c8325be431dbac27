// Stand-in for the Unity engine: the object model. A destroyed object equals null; Instantiate
// copies a whole hierarchy and points its inner references at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal readonly int id = ++lastId;
        static int lastId;
        string m_name = "";

        public virtual string name { get => m_name; set => m_name = value; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) =>
            IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;
        /// <summary>
        /// Returns the bare name. Unity's Object.ToString appends the type in parentheses, as in
        /// "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj)
                Engine.pendingDestroy.Add(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Transform source = original is GameObject g ? g.transform : ((Component)(Object)original).transform;
            return Instantiate(original, source.position, source.rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, pair.Value, from.GetType(), map);
            }
            if (copy.activeInHierarchy && !Engine.building)
                Engine.Activate(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
                childCopy.transform.localPosition = child.localPosition;
                childCopy.transform.localRotation = child.localRotation;
            }
            return copy;
        }

        // Copies the fields Unity serializes: public or [SerializeField], not [NonSerialized].
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
                        continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    var newArray = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++)
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        newList.Add(CopyValue(item, map));
                    return newList;
            }
            Type type = value.GetType();
            if (type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && type != typeof(string))
            {
                object newValue = Activator.CreateInstance(type, true);
                CopyFields(value, newValue, type, map);
                return newValue;
            }
            return value;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        // Components on active objects, enabled or not.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; }
        public bool activeInHierarchy =>
            activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m)
                Engine.behaviours.Add(m);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (activeInHierarchy && !Engine.building && c is MonoBehaviour m)
                Engine.Wake(m);
            return c;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (Engine.building)
                return;
            if (!was && activeInHierarchy)
                Engine.Activate(this);
            else if (was && !activeInHierarchy)
                Engine.Deactivate(this);
        }

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> found)
        {
            if (!g.activeInHierarchy)
                return;
            found.AddRange(g.components.OfType<T>());
            foreach (Transform child in g.transform.children)
                Collect(child.gameObject, found);
        }

        /// <summary>
        /// Every ancestor is searched whether it is active or not. Unity's default skips inactive
        /// GameObjects unless includeInactive is passed as true.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default;
        }

        // Calls the method on every MonoBehaviour of this object; with none, logs an error.
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.Send(m, methodName, value);
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Active objects only.
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// A tag that was never defined gives an empty array here, whereas Unity throws a
        /// UnityException for a tag missing from its tag list.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] GameObject m_gameObject;

        public GameObject gameObject { get => m_gameObject; internal set => m_gameObject = value; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy && !Engine.building)
                    Engine.Send(m, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal Action update, fixedUpdate, lateUpdate;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Resume();
            return c;
        }

        // Calls the method after that much scaled time.
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.time + time));
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, atEndOfFrame;
        internal int frame;
        internal double resumeAt;

        internal void Resume()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                return;
            }
            frame = Engine.frameCount;
            object current = routine.Current;
            atEndOfFrame = current is WaitForEndOfFrame;
            resumeAt = current is WaitForSeconds w ? Engine.time + w.seconds : 0;
        }
    }

    public class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    /// <summary>
    /// The arguments are dropped. Unity's RangeAttribute keeps them in public min and max fields,
    /// as HeaderAttribute and TooltipAttribute keep theirs in header and tooltip.
    /// </summary>
    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    /// <summary>
    /// Nothing in this stub reads the attribute, so AddComponent attaches a second component of a
    /// marked type, which Unity refuses to do.
    /// </summary>
    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
