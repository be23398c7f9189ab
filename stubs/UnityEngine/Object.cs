// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, MonoBehaviour):
// written for this project's scripts from their calls; not Unity's code.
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
        internal bool destroyPending;
        string _name;

        // A component's name is its GameObject's name, as in Unity.
        public string name
        {
            get { return this is Component c && c.go != null ? c.go.name : _name; }
            set { if (this is Component c && c.go != null) c.go.name = value; else _name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // The type part uses the short type name in this stub, unlike Unity, which prints the
            // namespace-qualified name, such as "Player (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            if (obj) Host.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj) Host.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // In this stub, any object in a hierarchy marks that hierarchy's root as kept. Unity
            // accepts only root objects, or components on them, and otherwise logs a warning and
            // keeps nothing.
            if (go) go.transform.root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            if (typeof(GameObject) == typeof(T))
                return Host.SceneObjects().Where(g => g.activeInHierarchy).Cast<T>().ToArray();
            return Host.SceneComponents().Where(c => c.gameObject.activeInHierarchy).OfType<T>().ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // This stub requires a parameterless constructor and only fills in serialized
            // defaults. It calls no Awake or OnEnable on the new instance, unlike Unity, which
            // runs both during CreateInstance.
            T so = new T();
            Serialization.InitDefaults(so);
            return so;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal long order;
        internal bool awoken, started;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public bool CompareTag(string t) { return go.CompareTag(t); }
        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (go != null && go.activeInHierarchy && !go.IsPrefab && awoken)
                {
                    if (value) Host.Enable(this);
                    else Host.Disable(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartRoutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Messages.Find(GetType(), methodName);
            // In this stub, a name with no matching method leaves m null, and the Invoke call then
            // throws. Unity instead logs an error and returns without starting anything.
            return StartRoutine((IEnumerator)m.Invoke(this, null), methodName);
        }

        Coroutine StartRoutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine, methodName = methodName };
            routines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in routines.Where(r => r.routine == routine).ToList()) c.Stop();
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in routines.Where(r => r.methodName == methodName).ToList()) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var c in routines.ToList()) c.Stop();
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // The repeat runs as an ordinary coroutine in this stub, so StopAllCoroutines ends it
            // and it cannot start on an inactive object. In Unity, InvokeRepeating is cancelled by
            // CancelInvoke and is not affected by StopAllCoroutines.
            StartCoroutine(Repeat(Messages.Find(GetType(), methodName), time, repeatRate));
        }

        IEnumerator Repeat(MethodInfo m, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Messages.Call(this, m, null);
                yield return new WaitForSeconds(repeatRate);
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, prefab;
        Transform _transform;

        /// <summary>
        /// This stub accepts any string as a tag, and CompareTag and FindGameObjectsWithTag only
        /// compare strings. Unity rejects tags that are not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(_transform);
            Host.Register(this);
            foreach (var t in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform))) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _transform; t != null; t = t.parent)
                    if (!t.gameObject.active) return false;
                return !destroyed;
            }
        }

        internal bool IsPrefab { get { return _transform.root.gameObject.prefab; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            if (IsPrefab || Host.Building)
            {
                active = value;
                return;
            }
            var before = Host.ActiveStates(this);
            active = value;
            Host.ActivationChanged(this, before);
        }

        public bool CompareTag(string t) { return tag == t; }

        internal void Attach(Component c)
        {
            c.go = this;
            c.name = name;
            c.order = Host.NextOrder();
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type);
            Serialization.InitDefaults(c);
            Attach(c);
            Host.ComponentAdded(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (!c.destroyed && c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            Collect(_transform, result, includeInactive);
            return result.ToArray();
        }

        static void Collect<T>(Transform t, List<T> result, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            result.AddRange(t.gameObject.GetComponents<T>());
            foreach (var child in t.children.ToList()) Collect(child, result, includeInactive);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = options == SendMessageOptions.DontRequireReceiver;
            foreach (var mb in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = Messages.Find(mb.GetType(), methodName);
                if (m == null) continue;
                received = true;
                var ps = m.GetParameters();
                // This stub converts the argument to the receiver's parameter type, for example
                // the string "3" to an int parameter. Unity does no such conversion for
                // SendMessage.
                object[] args = ps.Length == 0 ? null : new[] { Serialization.Convert(value, ps[0].ParameterType) };
                Messages.Call(mb, m, args);
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object waiting;
        internal double resumeAt;
        internal int yieldFrame;
        internal bool done;

        internal void Advance()
        {
            if (done) return;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(Messages.Describe(e));
                more = false;
            }
            if (!more)
            {
                Stop();
                return;
            }
            waiting = routine.Current;
            yieldFrame = Time.frame;
            if (waiting is WaitForSeconds w) resumeAt = Time.preciseTime + w.seconds;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (waiting is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (waiting is WaitForSeconds) return Time.preciseTime >= resumeAt - 1e-6;
            if (waiting is Coroutine c) return c.done;
            if (waiting is AsyncOperation a) return a.isDone;
            return Time.frame > yieldFrame;
        }

        internal void Stop()
        {
            done = true;
            owner.routines.Remove(this);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Unity's serializer: which fields it keeps, the defaults it gives them, and the copies
    // Instantiate makes of them.
    static class Serialization
    {
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    if (engine ? f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(GameObject) || f.DeclaringType == typeof(MonoBehaviour) || f.DeclaringType == typeof(Behaviour)
                        : !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        continue;
                    if (!engine && !Serializable(f.FieldType)) continue;
                    yield return f;
                }
            }
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            // Nested containers such as List<List<int>>, or an array of lists, count as
            // serializable in this stub. Unity does not serialize a collection whose elements are
            // themselves collections.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(Object).Assembly) return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.IsAbstract;
        }

        internal static void InitDefaults(object target, int depth = 0)
        {
            // Recursion here stops past depth 6, so objects built deeper than that keep null
            // fields. Unity's serializer instead has a nesting limit of ten levels.
            if (depth > 6 || target.GetType().Assembly == typeof(Object).Assembly) return;
            foreach (var f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null || f.FieldType.IsValueType) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (typeof(Object).IsAssignableFrom(t)) continue;
                else if (t.IsGenericType) f.SetValue(target, Activator.CreateInstance(t));
                else
                {
                    object v = New(t);
                    InitDefaults(v, depth + 1);
                    f.SetValue(target, v);
                }
            }
        }

        internal static object New(Type t)
        {
            return t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var clone) ? clone : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate) return value;
            if (value is Array a)
            {
                var copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(Copy(item, map));
                return copy;
            }
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return value;
            object result = t.IsValueType ? value : New(t);
            foreach (var f in Fields(t)) f.SetValue(result, Copy(f.GetValue(value), map));
            return result;
        }

        internal static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.Parse(type, value.ToString());
            return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    // Instantiate: copies a GameObject hierarchy with its components and serialized fields.
    static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Serialization.Copy(so, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var made = new List<GameObject>();
            using (Host.Batch())
            {
                GameObject root = Shell(source, null, map, made);
                root.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                root.transform.localScale = source.transform.localScale;
                root.transform.position = position ?? source.transform.position;
                root.transform.rotation = rotation ?? source.transform.rotation;
                Host.Activate(made);
                return map[original];
            }
        }

        static GameObject Shell(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            made.Add(go);
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
                go.transform.localPosition = source.transform.localPosition;
                go.transform.localRotation = source.transform.localRotation;
                go.transform.localScale = source.transform.localScale;
            }
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(copy);
                Host.ComponentAdded(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children.ToList()) Shell(child.gameObject, go.transform, map, made);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform) return;
            foreach (var f in Serialization.Fields(from.GetType()))
                f.SetValue(to, Serialization.Copy(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }
    }

    // Finds and calls Unity's messages (Awake, Update, OnTriggerEnter...) by name.
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (cache.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return cache[(type, name)] = m;
        }

        internal static void Send(Component c, string name, params object[] args)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = Find(c.GetType(), name);
            if (m != null) Call(c, m, m.GetParameters().Length == 0 ? null : args);
        }

        internal static void Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(Describe(e.InnerException));
            }
        }

        internal static string Describe(Exception e)
        {
            var frame = new System.Diagnostics.StackTrace(e, true).GetFrames()?.FirstOrDefault(f => f.GetFileName() != null);
            string where = frame == null ? "" : " at " + System.IO.Path.GetFileName(frame.GetFileName()) + ":" + frame.GetFileLineNumber();
            return e.GetType().Name + ": " + e.Message + where + " (" + e.TargetSite?.DeclaringType?.Name + "." + e.TargetSite?.Name + ")";
        }
    }
}
