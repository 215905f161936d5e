// Stand-in for the Unity engine: objects, components, hierarchy and lifecycle. Written from the scripts' callers, not Unity's code.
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
        string _name;
        public virtual string name { get => _name; set => _name = value; }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o) => World.Destroy(o);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Serialization.Instantiate(original, parent);
        public static Object FindObjectOfType(Type type) => World.Live().SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c));
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            World.objects.Add(this);
            foreach (Type t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            World.ActiveChanged(this, before);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            Serialization.Fill(c);
            components.Add(c);
            if (activeInHierarchy) World.Wake(c as MonoBehaviour);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Tree().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (gameObject.activeInHierarchy && this is MonoBehaviour mb && mb.awoken) World.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal IEnumerator routine;
        internal object waitFor;
        internal float resumeTime;
        internal int yieldFrame;
        internal bool done;

        // Runs one step; returns false when the routine ended or failed.
        internal void Step()
        {
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch (Exception e) { World.Report(e); done = true; return; }
            waitFor = routine.Current;
            yieldFrame = Time.frameCount;
            if (waitFor is WaitForSeconds w) resumeTime = Time.time + w.seconds;
            if (waitFor is IEnumerator nested) waitFor = owner.StartCoroutine(nested);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (waitFor is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            switch (waitFor)
            {
                case WaitForSeconds _: return Time.time >= resumeTime - 1e-5f;
                case Coroutine c: return c.done;
                case WWW www: return www.isDone;
                default: return Time.frameCount > yieldFrame;
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Start(routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = World.Find(GetType(), methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return Start((IEnumerator)World.Call(this, m, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
        }

        Coroutine Start(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, methodName = methodName, routine = routine };
            c.Step();
            if (!c.done) World.coroutines.Add(c);
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in World.coroutines.Where(c => c.owner == this && c.methodName == methodName)) c.done = true;
        }

        public void Invoke(string methodName, float time) => World.invokes.Add((this, methodName, Time.time + time));
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<Transform> Tree() => new[] { this }.Concat(children.SelectMany(c => c.Tree()));

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            // Nothing here stops a transform from becoming its own parent or a child of its own
            // descendant, unlike Unity, which refuses such a parent and logs an error.
            Vector3 p = position; Quaternion r = rotation;
            bool before = gameObject.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) { position = p; rotation = r; }
            World.ActiveChanged(gameObject, before);
        }

        public void SetAsLastSibling()
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Add(this);
        }

        /// <summary>
        /// Scales are multiplied per axis with no regard for the rotations in between, so under a
        /// rotated parent with non-uniform scale the result differs from Unity's lossyScale.
        /// </summary>
        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        Vector3 InverseTransformPoint(Vector3 p) => Unscale(Quaternion.Inverse(rotation) * (p - position));
        Vector3 Unscale(Vector3 v) { Vector3 s = lossyScale; return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z); }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;
        public void Translate(Vector3 translation) => position += TransformDirection(translation);

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Quaternion inv = Quaternion.Inverse(rotation);
                // Only the first three columns are set, so column3 stays all zero and the matrix
                // carries no translation, unlike Unity's worldToLocalMatrix, which includes it.
                return new Matrix4x4 { column0 = Unscale(inv * Vector3.right), column1 = Unscale(inv * Vector3.up), column2 = Unscale(inv * Vector3.forward) };
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        // A rect without a RectTransform parent lies on the screen, its lower left corner at the origin (an overlay canvas).
        Rect parentRect => _parent is RectTransform p ? p.rect : new Rect(0, 0, Screen.width, Screen.height);

        Vector2 AnchorPoint()
        {
            Rect pr = parentRect;
            return new Vector2(pr.x + pr.width * (anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x),
                               pr.y + pr.height * (anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y));
        }

        public Vector2 anchoredPosition
        {
            get => (Vector2)localPosition - AnchorPoint();
            set { Vector2 p = value + AnchorPoint(); localPosition = new Vector3(p.x, p.y, localPosition.z); }
        }

        public Rect rect
        {
            get
            {
                Rect pr = parentRect;
                float w = pr.width * (anchorMax.x - anchorMin.x) + sizeDelta.x, h = pr.height * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set { Vector2 d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set { Vector2 d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
        }
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            // Only the axis-aligned box around two transformed corners is tested, and no camera is
            // taken, so a rotated rect can give a different answer than in Unity, which tests the
            // rotated rectangle itself.
            Rect r = rect.rect;
            Vector3 a = rect.TransformPoint(r.min), b = rect.TransformPoint(r.max);
            return screenPoint.x >= Math.Min(a.x, b.x) && screenPoint.x <= Math.Max(a.x, b.x)
                && screenPoint.y >= Math.Min(a.y, b.y) && screenPoint.y <= Math.Max(a.y, b.y);
        }
    }

    // The lifecycle: which messages reach which behaviours, and when.
    internal static class World
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static List<Object> pendingDestroy = new List<Object>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();
        internal static IEnumerable<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && !b.destroyed).ToList();

        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        internal static void Report(Exception e)
        {
            Host.errors.Add(e);
            Debug.LogError(e);
        }

        // Sends a message as Unity does: a failing callback is logged and the frame goes on.
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = Find(b.GetType(), message);
            if (m == null) return;
            try { Call(b, m, m.GetParameters().Length == args.Length ? args : null); }
            catch (Exception e) { Report(e); }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (b == null || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            if (before == go.activeInHierarchy) return;
            foreach (GameObject g in new[] { go }.Concat(go.transform.children.SelectMany(ActiveTree)).ToList())
            {
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!before) Wake(b);
                    else { if (b.enabled) Send(b, "OnDisable"); StopAll(b); }
                }
            }
        }

        static IEnumerable<GameObject> ActiveTree(Transform t) =>
            t.gameObject.active ? new[] { t.gameObject }.Concat(t.children.SelectMany(ActiveTree)) : Enumerable.Empty<GameObject>();

        static void StopAll(MonoBehaviour b)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == b)) c.done = true;
        }

        internal static void Destroy(Object o)
        {
            if (Object.Alive(o)) pendingDestroy.Add(o);
        }

        internal static void FlushDestroy()
        {
            List<Object> list = pendingDestroy.ToList();
            pendingDestroy.Clear();
            foreach (Object o in list.Where(Object.Alive))
            {
                IEnumerable<Component> comps = o is GameObject g ? g.transform.Tree().SelectMany(t => t.gameObject.components).ToList() : o is Component one ? new[] { one } : new Component[0];
                foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>())
                {
                    if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    if (b.awoken) Send(b, "OnDestroy");
                    StopAll(b);
                }
                // A Transform passed to Destroy is removed here like any other component, unlike
                // Unity, which refuses to destroy a Transform and logs an error.
                foreach (Component c in comps) { c.destroyed = true; c.gameObject.components.Remove(c); }
                if (o is GameObject go)
                {
                    foreach (Transform t in go.transform.Tree()) { t.gameObject.destroyed = true; objects.Remove(t.gameObject); }
                    go.transform._parent?.children.Remove(go.transform);
                }
                o.destroyed = true;
            }
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && c.Ready(endOfFrame)) c.Step();
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Send(b, "Update");
            foreach (var i in invokes.Where(i => i.time <= Time.time + 1e-5f).ToList())
            {
                invokes.Remove(i);
                if (Object.Alive(i.owner)) Send(i.owner, i.method);
            }
            RunCoroutines(false);
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Send(b, "LateUpdate");
            FlushDestroy();
            RunCoroutines(true);
            FlushDestroy();
        }
    }
}
