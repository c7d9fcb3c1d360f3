// Stand-in for the Unity engine: objects, game objects, components, transforms and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get { return objectName; } set { objectName = value; } }
        public HideFlags hideFlags;

        static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !Dead(o); }
        public override bool Equals(object o) { return o is Object u ? this == u : o == null && destroyed; }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }
        /// <summary>
        /// Hash codes here can repeat between objects; Unity's instance IDs are unique.
        /// </summary>
        public int GetInstanceID() { return RuntimeHelpers.GetHashCode(this); }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation, null); }
        public static Object Instantiate(Object original, Transform parent) { return Engine.Clone(original, null, null, parent); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Engine.Clone(original, position, rotation, parent); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, null, null, parent); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, position, rotation, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Engine.Clone(original, position, rotation, parent); }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyObject(Object obj) { Engine.Destroy(obj, 0); }
        public static void DestroyObject(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        /// <summary>
        /// A child here marks its root to be kept; Unity only accepts root objects and warns
        /// otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }
        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public enum HideFlags { None = 0, HideAndDontSave = 61 }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal bool active = true, keep, asset;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Engine.Register(this);
            transformRef = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transformRef.go = this;
            components.Add(transformRef);
            foreach (Type t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return transformRef; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && !asset && active && (transformRef.parentRef == null || transformRef.parentRef.gameObject.activeInHierarchy); }
        }
        public bool isStatic;
        /// <summary>
        /// Always the active scene here, even for kept objects, which Unity moves into a scene of
        /// their own.
        /// </summary>
        public Scene scene { get { return SceneManager.GetActiveScene(); } }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy) Engine.Activated(this);
            else if (was && !activeInHierarchy) Engine.Deactivated(this);
        }

        /// <summary>
        /// An undefined tag just gives false here, where Unity reports an error.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return transformRef.Walk().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformRef; t != null; t = t.parentRef)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type.IsInstanceOfType(transformRef)) return transformRef;
                RectTransform rt = new RectTransform();
                rt.CopyFrom(transformRef);
                components[components.IndexOf(transformRef)] = rt;
                transformRef = rt;
                return rt;
            }
            Component c = Engine.Create(type);
            c.go = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        /// <summary>
        /// Options are ignored: nothing is reported when no component takes the message, which
        /// Unity reports under RequireReceiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (Component c in components.ToArray()) Engine.Call(c, methodName, value == null ? new object[0] : new[] { value });
        }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject g in Engine.SceneObjects())
                    if (g.transformRef.parentRef == null && g.name == parts[0] && g.activeInHierarchy)
                    {
                        Transform t = g.transformRef.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (GameObject g in Engine.objects) if (g.name == name && !g.destroyed && g.activeInHierarchy) return g;
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag no object carries gives an empty array here; Unity throws when the tag is not
        /// defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal virtual void Uninitialized() { name = ""; }
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { if (go != null) go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) { return go.tag == t; }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        bool on = true;
        internal override void Uninitialized() { base.Uninitialized(); on = true; }
        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (go != null && go.activeInHierarchy && !Engine.building) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled { get { return on && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> routines = new List<Coroutine>();
        internal List<Engine.Timer> timers = new List<Engine.Timer>();
        internal override void Uninitialized() { base.Uninitialized(); routines = new List<Coroutine>(); timers = new List<Engine.Timer>(); }
        internal bool started;
        public bool useGUILayout;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(this, routine);
            routines.Add(c);
            Engine.Resume(c);
            return c;
        }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            return StartCoroutine((IEnumerator)Engine.Call(this, methodName, value == null ? new object[0] : new[] { value }));
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) { routine.done = true; routines.Remove(routine); } }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in routines.Where(c => c.Holds(routine)).ToList()) StopCoroutine(c); }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in routines.Where(c => c.method == methodName).ToList()) StopCoroutine(c); }
        public void StopAllCoroutines() { foreach (Coroutine c in routines.ToList()) StopCoroutine(c); }

        public void Invoke(string methodName, float time) { timers.Add(new Engine.Timer(methodName, Time.time + time, -1)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { timers.Add(new Engine.Timer(methodName, Time.time + time, repeatRate)); }
        public void CancelInvoke() { timers.Clear(); }
        public void CancelInvoke(string methodName) { timers.RemoveAll(t => t.method == methodName); }
        public bool IsInvoking() { return timers.Count > 0; }
        public bool IsInvoking(string methodName) { return timers.Any(t => t.method == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentRef;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        internal void CopyFrom(Transform t)
        {
            go = t.go; parentRef = t.parentRef; children.AddRange(t.children);
            localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale;
            foreach (Transform c in children) c.parentRef = this;
            if (parentRef != null) parentRef.children[parentRef.children.IndexOf(t)] = this;
        }

        public Transform parent { get { return parentRef; } set { SetParent(value); } }
        public Transform root { get { return parentRef == null ? this : parentRef.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        internal IEnumerable<Transform> Walk() { yield return this; foreach (Transform c in children.ToList()) foreach (Transform d in c.Walk()) yield return d; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            bool was = go.activeInHierarchy;
            if (parentRef != null) parentRef.children.Remove(this);
            parentRef = p;
            if (p != null) { p.children.Add(this); go.asset = p.go.asset; }
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (!Engine.building)
            {
                if (!was && go.activeInHierarchy) Engine.Activated(go);
                else if (was && !go.activeInHierarchy) Engine.Deactivated(go);
            }
        }
        /// <summary>
        /// Root transforms report 0 here and cannot be reordered; Unity orders them among the
        /// scene's roots.
        /// </summary>
        public int GetSiblingIndex() { return parentRef == null ? 0 : parentRef.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (parentRef == null) return;
            parentRef.children.Remove(this);
            parentRef.children.Insert(Math.Max(0, Math.Min(index, parentRef.children.Count)), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentRef) if (t == p) return true; return false; }

        static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            float x = q.x * 2f, y = q.y * 2f, z = q.z * 2f;
            float xx = q.x * x, yy = q.y * y, zz = q.z * z, xy = q.x * y, xz = q.x * z, yz = q.y * z, wx = q.w * x, wy = q.w * y, wz = q.w * z;
            return new Vector3((1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
                (xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
                (xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
        }
        static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        static Quaternion Inv(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = localPosition + Rotate(localRotation, new Vector3(localScale.x * p.x, localScale.y * p.y, localScale.z * p.z));
            return parentRef == null ? v : parentRef.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 p = Rotate(Inv(localRotation), (parentRef == null ? w : parentRef.InverseTransformPoint(w)) - localPosition);
            return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return Rotate(rotation, d); }
        public Vector3 position
        {
            get { return parentRef == null ? localPosition : parentRef.TransformPoint(localPosition); }
            set { localPosition = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentRef == null ? localRotation : Mul(parentRef.rotation, localRotation); }
            set { localRotation = parentRef == null ? value : Mul(Inv(parentRef.rotation), value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            get { Vector3 p = parentRef == null ? new Vector3(1, 1, 1) : parentRef.lossyScale; return new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z); }
        }
        public Vector3 up { get { return Rotate(rotation, new Vector3(0, 1, 0)); } }
        public Vector3 right { get { return Rotate(rotation, new Vector3(1, 0, 0)); } }
        public Vector3 forward { get { return Rotate(rotation, new Vector3(0, 0, 1)); } }
        public void Translate(Vector3 v) { position = position + TransformDirection(v); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Translate(Vector3 v, Space space) { if (space == Space.World) position = position + v; else Translate(v); }
        public void Rotate(Vector3 euler) { localRotation = Mul(localRotation, Quaternion.Euler(euler)); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
    }

    public enum Space { World, Self }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Taken as localPosition here; in Unity the two differ once the anchors are apart or the
        /// parent's pivot is off-centre.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        /// <summary>
        /// Offsets and rect use sizeDelta alone here; Unity adds the span between the anchors
        /// within the parent's rect.
        /// </summary>
        public Vector2 offsetMin
        {
            get { return new Vector2(anchoredPosition.x - sizeDelta.x * pivot.x, anchoredPosition.y - sizeDelta.y * pivot.y); }
            set { Vector2 max = offsetMax; sizeDelta = new Vector2(max.x - value.x, max.y - value.y); anchoredPosition = new Vector2(value.x + sizeDelta.x * pivot.x, value.y + sizeDelta.y * pivot.y); }
        }
        public Vector2 offsetMax
        {
            get { return new Vector2(anchoredPosition.x + sizeDelta.x * (1 - pivot.x), anchoredPosition.y + sizeDelta.y * (1 - pivot.y)); }
            set { Vector2 min = offsetMin; sizeDelta = new Vector2(value.x - min.x, value.y - min.y); anchoredPosition = new Vector2(min.x + sizeDelta.x * pivot.x, min.y + sizeDelta.y * pivot.y); }
        }
        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
    }
}
