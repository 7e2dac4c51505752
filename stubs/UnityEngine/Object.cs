// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Transform, MonoBehaviour).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.All)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// These attributes drop their constructor arguments, whereas Unity's HeaderAttribute,
    /// TooltipAttribute, RangeAttribute, TextAreaAttribute and SpaceAttribute keep them in public
    /// fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float a, float b) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int a, int b) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
    /// <summary>
    /// The type is ignored and AddComponent in this stub never adds it, whereas Unity adds a
    /// missing required component when the requiring one is added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class DisallowMultipleComponent : Attribute { }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objName = "";
        internal bool destroyed;
        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o is null && destroyed); }
        public override int GetHashCode() { return id; }
        static bool IsNull(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) && IsNull(b)) return true;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, t => { t.position = position; t.rotation = rotation; }); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, t => { t.position = position; t.rotation = rotation; }); }
        public static Object Instantiate(Object original) { return Clone(original, null, false, null); }

        static Object Clone(Object original, Transform parent, bool worldStays, Action<Transform> place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null) return CloneAsset(original);
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(go, map);
            copy.name = go.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            Vector3 world = copy.transform.position;
            copy.transform.SetParentRaw(parent);
            if (worldStays) copy.transform.position = world;
            place?.Invoke(copy.transform);
            copy.Activate();
            return original is GameObject ? copy : (Object)map[original];
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            foreach (var f in AllFields(original.GetType())) f.SetValue(copy, f.GetValue(original));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CopyTree(GameObject go, Dictionary<object, object> map)
        {
            var copy = new GameObject(go.name, false);
            copy.tag = go.tag; copy.layer = go.layer; copy.activeSelfField = go.activeSelfField;
            map[go] = copy;
            map[go.transform] = copy.transform;
            copy.transform.CopyPlacement(go.transform);
            foreach (var c in go.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(copy);
                map[c] = nc;
            }
            foreach (Transform child in go.transform.children.ToList())
                CopyTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
            return copy;
        }

        internal static IEnumerable<FieldInfo> AllFields(Type t)
        {
            for (; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static bool Serialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            foreach (var f in AllFields(from.GetType()))
            {
                bool engine = f.DeclaringType.Assembly == typeof(Object).Assembly;
                if (engine ? f.IsStatic || f.IsInitOnly || f.DeclaringType == typeof(Object) || f.DeclaringType == typeof(MonoBehaviour) || f.DeclaringType == typeof(Component) : !Serialized(f)) continue;
                if (!engine && !SerializableType(f.FieldType)) continue;
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static bool SerializableType(Type t)
        {
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t)
                || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false));
        }

        /// <summary>As Unity's serializer leaves them: serialized strings, lists, arrays and [Serializable] objects are never null.</summary>
        internal static void InitSerialized(object o, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in AllFields(o.GetType()))
            {
                if (!Serialized(f) || f.DeclaringType.Assembly == typeof(Object).Assembly || f.GetValue(o) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
                else if (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var v = Activator.CreateInstance(t);
                    InitSerialized(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Delegate) return v;
            Type t = v.GetType();
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in list) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (v is UnityEngine.Events.UnityEventBase ev) return ev.CloneFor(map);
            if (t.IsValueType || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
            var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            foreach (var f in AllFields(t))
                if (!f.IsStatic) f.SetValue(copy, CopyValue(f.GetValue(v), map));
            return copy;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            Engine.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { if (obj != null) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>()
                .Concat(Engine.objects.Where(g => g.activeInHierarchy).OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true, keep, isAsset;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] types) : this(name, true) { foreach (var t in types) AddComponent(t); }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Every object gets a RectTransform here, whereas Unity gives a new GameObject a plain
            // Transform.
            transform = new RectTransform();
            transform.Attach(this);
            if (register) Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get { return !destroyed && !isAsset && activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }
        /// <summary>
        /// This stub always returns the active scene, whereas Unity returns the scene the object
        /// belongs to.
        /// </summary>
        public UnityEngine.SceneManagement.Scene scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene(); } }

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            if (!was && activeInHierarchy) Activate();
            else if (was && !activeInHierarchy) Deactivate();
        }

        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToList()) if (c is MonoBehaviour mb) mb.Wake();
            foreach (var c in components.ToList()) if (c is Behaviour b && b.enabled && !c.destroyed) b.GoEnabled();
            foreach (Transform child in transform.children.ToList()) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (var c in components.ToList()) if (c is Behaviour b && b.enabled) b.GoDisabled();
            foreach (Transform child in transform.children.ToList())
                if (child.gameObject.activeSelfField) child.gameObject.Deactivate();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            if (t == typeof(RectTransform) || t == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(t, true);
            if (c is MonoBehaviour) InitSerialized(c);
            c.Attach(this);
            if (activeInHierarchy && c is MonoBehaviour mb) { mb.Wake(); if (mb.enabled) mb.GoEnabled(); }
            else if (activeInHierarchy && c is Behaviour b && b.enabled) b.GoEnabled();
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(c => !(c as Object).destroyed); }
        public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed); }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
        public bool TryGetComponent<T>(out T c) { c = GetComponent<T>(); return c != null; }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.activeInHierarchy && !g.isAsset) return;
            if (g.isAsset && !inactive && !g.activeSelfField) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform child in g.transform.children) Collect(child.gameObject, inactive, list);
        }
        public T GetComponentInParent<T>() { return GetComponentsInParent<T>().FirstOrDefault(); }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy || isAsset) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        /// <summary>
        /// This is a plain string comparison, so an undefined tag just gives false here, whereas
        /// Unity logs an error for it.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (var c in components.OfType<MonoBehaviour>().ToList())
                found |= Engine.Message(c, method, value);
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.DontRequireReceiver)
        {
            // The options argument has no effect in this stub, so it never logs a missing
            // receiver, unlike Unity with RequireReceiver.
            SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform child in transform.children.ToList()) child.gameObject.BroadcastMessage(method, value, options);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (var root in Engine.objects.Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]).ToList())
                {
                    Transform t = root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (parts.Length == 1) return root;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                if (name.StartsWith("/")) return null;
                var last = Engine.objects.Where(g => g.activeInHierarchy && g.name == parts[parts.Length - 1]).ToList();
                return last.FirstOrDefault(g => Path(g).EndsWith("/" + name.Trim('/')));
            }
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        static string Path(GameObject g) { return g.transform.parent == null ? "/" + g.name : Path(g.transform.parent.gameObject) + "/" + g.name; }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
        /// <summary>
        /// This stub makes only an empty object named after the type, whereas Unity's primitive
        /// comes with a mesh filter, a mesh renderer and a collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) { return new GameObject(type.ToString()); }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }
        internal virtual void Attach(GameObject go) { gameObject = go; go.components.Add(this); }
        public override string name { get { return gameObject != null ? gameObject.name : base.name; } set { if (gameObject != null) gameObject.name = value; else base.name = value; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public bool CompareTag(string t) { return gameObject.tag == t; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
        public Component GetComponent(string t) { return gameObject.GetComponent(t); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public bool TryGetComponent<T>(out T c) { return gameObject.TryGetComponent(out c); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public Component GetComponentInChildren(Type t) { return gameObject.GetComponentsInChildren<Component>().FirstOrDefault(t.IsInstanceOfType); }
        public T GetComponentInChildren<T>(bool includeInactive) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>() { return gameObject.GetComponentsInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return gameObject.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string method) { gameObject.SendMessage(method); }
        public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }
        public void SendMessage(string method, object value, SendMessageOptions o) { gameObject.SendMessage(method, value, o); }
        public void BroadcastMessage(string method, object value = null) { gameObject.BroadcastMessage(method, value); }
    }

    public class Behaviour : Component
    {
        bool enabledField = true;
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (value == enabledField) return;
                enabledField = value;
                if (gameObject == null || !gameObject.activeInHierarchy) return;
                if (value) { if (this is MonoBehaviour mb) mb.Wake(); GoEnabled(); } else GoDisabled();
            }
        }
        public bool isActiveAndEnabled { get { return enabledField && gameObject.activeInHierarchy; } }
        internal virtual void GoEnabled() { }
        internal virtual void GoDisabled() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public bool useGUILayout = true;

        internal void Wake()
        {
            if (awoken || destroyed) return;
            awoken = true;
            Engine.Message(this, "Awake", null);
        }
        internal override void GoEnabled()
        {
            if (destroyed) return;
            if (!Engine.behaviours.Contains(this)) Engine.behaviours.Add(this);
            Engine.Message(this, "OnEnable", null);
        }
        internal override void GoDisabled()
        {
            Engine.Message(this, "OnDisable", null);
            if (!gameObject.activeInHierarchy) Engine.StopCoroutines(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return new Coroutine(this, routine) { done = true };
            }
            return Engine.StartCoroutine(this, routine);
        }
        public Coroutine StartCoroutine(string method) { return StartCoroutine(method, null); }
        public Coroutine StartCoroutine(string method, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), method);
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            var co = StartCoroutine(routine);
            co.methodName = method;
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutine(this, c => c.Started(routine)); }
        public void StopCoroutine(string method) { Engine.StopCoroutine(this, c => c.methodName == method); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void Invoke(string method, float time) { Engine.invokes.Add(new Engine.Invocation { target = this, method = method, at = Time.time + time, repeat = -1 }); }
        public void InvokeRepeating(string method, float time, float repeatRate) { Engine.invokes.Add(new Engine.Invocation { target = this, method = method, at = Time.time + time, repeat = repeatRate }); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == (object)this); }
        public void CancelInvoke(string method) { Engine.invokes.RemoveAll(i => i.target == (object)this && i.method == method); }
        public bool IsInvoking(string method) { return Engine.invokes.Any(i => i.target == (object)this && i.method == method); }
        public static void print(object message) { Debug.Log(message); }
    }
}
