// Stand-in for the Unity engine (UnityEngine.dll): no rendering, sound output or physics solver.
// It keeps what the scripts rely on: objects and components with Unity's lifecycle order, the
// transform tree, Instantiate, Invoke and coroutines, scene loads, PlayerPrefs, and plain
// orthographic camera arithmetic. EngineHost is the host's side: it runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    #region attributes
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    /// <summary>
    /// The type is dropped, so AddComponent here never adds a required component. Unity adds each
    /// component named by RequireComponent when the attributed one is added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    #endregion

    #region math
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one { get { return new Vector2(1, 1); } }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static Vector2 operator *(Vector2 v, float d) { return new Vector2(v.x * d, v.y * d); }
        public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static float Angle(Vector3 from, Vector3 to)
        {
            float d = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
            if (d < 1e-15f) return 0;
            return (float)(Math.Acos(Mathf.Clamp(Dot(from, to) / d, -1, 1)) * Mathf.Rad2Deg);
        }
        public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 n = axis.normalized;
            double h = angle * Mathf.Deg2Rad * 0.5;
            float s = (float)Math.Sin(h);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
        }
        public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
        // Unity's order: z first, then x, then y.
        public static Quaternion Euler(float x, float y, float z)
        {
            return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
        }
        public static Quaternion Euler(Vector3 e) { return Euler(e.x, e.y, e.z); }
        public Vector3 eulerAngles
        {
            get
            {
                float m12 = 2 * (y * z - x * w), m02 = 2 * (x * z + y * w), m22 = 1 - 2 * (x * x + y * y);
                float m10 = 2 * (x * y + z * w), m11 = 1 - 2 * (x * x + z * z), m20 = 2 * (x * z - y * w), m00 = 1 - 2 * (y * y + z * z);
                double ex = Math.Asin(Mathf.Clamp(-m12, -1, 1)), ey, ez;
                if (Math.Abs(m12) < 0.99999f) { ey = Math.Atan2(m02, m22); ez = Math.Atan2(m10, m11); }
                else { ey = Math.Atan2(-m20, m00); ez = 0; }
                return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
            }
        }
        static float Wrap(double rad)
        {
            double d = rad * Mathf.Rad2Deg % 360;
            if (d < 0) d += 360;
            if (d > 359.9995) d = 0;
            return (float)Math.Round(d, 4);
        }
        // Rotation that turns +z to forward with y towards upwards.
        internal static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            Vector3 f = forward.normalized, r = Vector3.Cross(upwards, f).normalized;
            if (r.sqrMagnitude < 1e-6f) r = Vector3.Cross(Vector3.right, f).normalized;
            Vector3 u = Vector3.Cross(f, r);
            float m00 = r.x, m01 = u.x, m02 = f.x, m10 = r.y, m11 = u.y, m12 = f.y, m20 = r.z, m21 = u.z, m22 = f.z;
            float tr = m00 + m11 + m22;
            if (tr > 0) { float s = (float)Math.Sqrt(tr + 1) * 2; return new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s); }
            if (m00 > m11 && m00 > m22) { float s = (float)Math.Sqrt(1 + m00 - m11 - m22) * 2; return new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s); }
            if (m11 > m22) { float s = (float)Math.Sqrt(1 + m11 - m00 - m22) * 2; return new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s); }
            float s2 = (float)Math.Sqrt(1 + m22 - m00 - m11) * 2;
            return new Quaternion((m02 + m20) / s2, (m12 + m21) / s2, 0.25f * s2, (m10 - m01) / s2);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
        public static bool operator !=(Rect a, Rect b) { return !(a == b); }
        public override bool Equals(object o) { return o is Rect && this == (Rect)o; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ width.GetHashCode() ^ height.GetHashCode(); }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Tan(float f) { return (float)Math.Tan(f); }
        public static float Acos(float f) { return (float)Math.Acos(f); }
        public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int i) { return Math.Abs(i); }
        public static float Min(float a, float b) { return a < b ? a : b; }
        public static int Min(int a, int b) { return a < b ? a : b; }
        public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
        public static int Clamp(int v, int min, int max) { return v < min ? min : (v > max ? max : v); }
    }

    public static class Random
    {
        static readonly System.Random rnd = new System.Random();
        // The int form leaves max out; the float form takes both ends; reversed bounds are allowed.
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            lock (rnd) { return min < max ? rnd.Next(min, max) : max + 1 + rnd.Next(0, min - max); }
        }
        public static float Range(float min, float max)
        {
            lock (rnd) { return min + (float)rnd.NextDouble() * (max - min); }
        }
    }
    #endregion

    #region core objects
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = string.Empty;

        public string name
        {
            get { return this is Component ? ((Component)this).gameObject.objectName : objectName; }
            set { if (this is Component) ((Component)this).gameObject.objectName = value; else objectName = value; }
        }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original, null, null); }

        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // Here the root of the given object's tree is marked to stay across loads. Unity
            // applies DontDestroyOnLoad only to a root object or a component on one, and warns
            // otherwise.
            go.transform.root.gameObject.keepOnLoad = true;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        [NonSerialized] internal bool keepOnLoad;
        [NonSerialized] readonly Transform mTransform;
        /// <summary>
        /// Here any string is taken as a tag, and layer takes any int. Unity throws for a tag that
        /// is not defined in the project and rejects a layer outside 0 to 31.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            mTransform = new Transform();
            mTransform.go = this;
            components.Add(mTransform);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return !destroyed && active && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.go = this;
            components.Add(c);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (name.Contains("/") ? Engine.PathOf(go).EndsWith(name) : go.name == name) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(transform, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.components)
                if (!c.destroyed && c is T) found.Add((T)(object)c);
            foreach (Transform child in t.children.ToArray()) Collect(child, includeInactive, found);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb == null || !mb.awoken || !gameObject.activeInHierarchy) return;
                Engine.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking(string methodName) { return Engine.invokes.Exists(i => i.owner == this && i.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName, 0);
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
        }
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        [NonSerialized] internal Transform mParent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] internal Vector3 mLocalPosition = Vector3.zero;
        [NonSerialized] internal Quaternion mLocalRotation = Quaternion.identity;
        [NonSerialized] internal Vector3 mLocalScale = Vector3.one;

        public Transform parent { get { return mParent; } set { SetParent(value, true); } }
        public Transform root { get { return mParent == null ? this : mParent.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (mParent != null) mParent.children.Remove(this);
            mParent = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                mLocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool now = gameObject.activeInHierarchy;
            if (!was && now) Engine.Activate(gameObject);
            else if (was && !now) Engine.Deactivate(gameObject);
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
        public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
        public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
        public Vector3 lossyScale { get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); } }
        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }
        public Vector3 position
        {
            get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
            set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return mLocalRotation.eulerAngles; } set { mLocalRotation = Quaternion.Euler(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (!c.destroyed && c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string n) { return Find(n); }

        public void Rotate(float x, float y, float z, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(x, y, z);
            if (relativeTo == Space.Self) mLocalRotation = mLocalRotation * q;
            else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void Translate(float x, float y, float z, Space relativeTo)
        {
            Vector3 v = new Vector3(x, y, z);
            position += relativeTo == Space.Self ? rotation * v : v;
        }
    }
    #endregion

    #region engine services
    public static class Time
    {
        /// <summary>
        /// Time advances only by the dt handed to EngineHost.Frame, and there is no timeScale.
        /// Unity's Time.timeScale can slow or pause game time.
        /// </summary>
        internal static float now, delta;
        public static float time { get { return now; } }
        public static float deltaTime { get { return delta; } }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always 1366 by 768 here. Unity reports the size of the actual window or
        /// display.
        /// </summary>
        static int w = 1366, h = 768;
        public static int width { get { return w; } }
        public static int height { get { return h; } }
    }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool mouseDown;
        public static Vector3 mousePosition { get { return mouse; } }
        /// <summary>
        /// Only button 0 can ever read as held here; buttons 1 and 2 always give false. Unity
        /// reports the right and middle buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                // Here the identifier is the lower-case hex MD5 of the machine name, so two
                // machines with the same name share it. Unity derives it from device or hardware
                // identifiers.
                byte[] h = System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                return BitConverter.ToString(h).Replace("-", "").ToLowerInvariant();
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Warnings and errors go to standard output like plain logs, with no mark of their level.
        /// Unity's console tags each entry by its log type.
        /// </summary>
        public static void LogWarning(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine(message); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the run, and EngineHost.Reset empties it. Unity
        /// saves PlayerPrefs to disk, so they outlast the process.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : string.Empty; }
        public static void SetString(string key, string value) { values[key] = value; }
    }

    public static class Application
    {
        internal static string loaded = string.Empty;
        internal static string pending;
        internal static AsyncOperation pendingOperation;
        /// <summary>
        /// Nothing reads targetFrameRate here; the host sets each frame's length through
        /// EngineHost.Frame. Unity uses this value to cap its frame rate.
        /// </summary>
        public static int targetFrameRate;
        public static string loadedLevelName { get { return loaded; } }
        /// <summary>
        /// Here dataPath is the application's base directory and persistentDataPath is the system
        /// temp folder. Unity gives the player's data folder and a per-application folder kept
        /// between runs.
        /// </summary>
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string persistentDataPath { get { return System.IO.Path.GetTempPath(); } }
        // The load happens at the end of the frame, as Unity's does.
        public static void LoadLevel(string name) { pending = name; }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            pending = name;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction { internal bool done; }
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public bool isDone { get { return done; } }
    }

    public static class Resources
    {
        // Art and sound are not in this project: a load gives a blank asset of the asked type. An
        // untyped load gives a blank texture, the only untyped asset the scripts load.
        public static Object Load(string path) { return Load(path, typeof(Texture2D)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            // For a component type, a new scene object named by the path is made and the component
            // added, so Awake and OnEnable run at once. Unity instead returns the component on a
            // prefab asset, which is not in any scene.
            Object o = typeof(Component).IsAssignableFrom(systemTypeInstance)
                ? new GameObject(path).AddComponent(systemTypeInstance)
                : (Object)Activator.CreateInstance(systemTypeInstance);
            o.name = System.IO.Path.GetFileName(path);
            return o;
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip mClip;
        /// <summary>
        /// playOnAwake is never acted on here, so nothing starts playing when the source is
        /// enabled. Unity plays the clip on enable when playOnAwake is true.
        /// </summary>
        public bool loop, playOnAwake = true;
        public float volume = 1;
        [NonSerialized] bool playing;
        public AudioClip clip { get { return mClip; } set { mClip = value; } }
        public bool isPlaying { get { return playing; } }
        /// <summary>
        /// No sound is made, and isPlaying stays true until Stop, even for a clip that is not
        /// looped. In Unity isPlaying turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { playing = enabled && mClip != null; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Texture2D : Object
    {
        public int width = 1, height = 1;
    }

    public class Sprite : Object
    {
        /// <summary>
        /// The rect and pivot are dropped; the sprite only takes the texture's name. Unity's sprite
        /// covers that rect of the texture around that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name }; }
    }

    public class Material : Object
    {
        public void SetTextureScale(string propertyName, Vector2 scale) { }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        /// <summary>
        /// material is a plain field here, so a clone made by Instantiate shares its source's
        /// Material. Unity's material getter gives each renderer its own copy on first use.
        /// </summary>
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        [NonSerialized] public Vector3[] points = new Vector3[0];
        public void SetVertexCount(int count) { Array.Resize(ref points, count); }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }
        float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 local = new Vector3((p.x - Screen.width * 0.5f) * UnitsPerPixel, (p.y - Screen.height * 0.5f) * UnitsPerPixel, p.z);
            // The camera's rect is not used, so screen points map as if the camera covered the
            // whole screen. Unity maps them through the viewport rect.
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(local.x / UnitsPerPixel + Screen.width * 0.5f, local.y / UnitsPerPixel + Screen.height * 0.5f, local.z);
        }
    }

    public class BoxCollider : Behaviour { }
    public class Collider2D : Behaviour { }

    public enum ForceMode2D { Force, Impulse }

    // A body that keeps its velocity and moves its transform every frame; collisions are not
    // detected here.
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// There is no gravity and no mass here. Unity pulls a dynamic body down by default, since
        /// gravityScale starts at 1.
        /// </summary>
        public Vector2 velocity;
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Both modes act as on a body of mass 1: Force counts as one 0.02-second step, so a
            // force of (50, 0) adds (1, 0) to velocity, and Impulse is added whole. Unity divides
            // both by the body's mass.
            float k = mode == ForceMode2D.Force ? 0.02f : 1f;
            velocity = new Vector2(velocity.x + force.x * k, velocity.y + force.y * k);
            // Frame moves only bodies that have had AddForce, so a velocity set directly does
            // nothing until then. Unity moves any dynamic body by its velocity.
            Engine.bodies.Add(this);
        }
        public void Sleep() { velocity = Vector2.zero; }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    // A real HTTP request, made in the background; isDone turns true when it ends.
    public class WWW : YieldInstruction
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool done;
        byte[] data = new byte[0];
        string err;
        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            System.Threading.Tasks.Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r = form == null ? await http.GetAsync(url)
                        : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    data = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { err = e.Message; }
                done = true;
            });
        }
        public bool isDone { get { return done; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return data; } }
        /// <summary>
        /// Here progress jumps from 0 to 1 when the request ends. Unity's progress rises as the
        /// download proceeds.
        /// </summary>
        public float progress { get { return done ? 1 : 0; } }
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject() { throw new Exception("AndroidJavaObject: there is no Java VM off an Android phone"); }
        public void Call(string methodName, params object[] args) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
    #endregion

    #region engine loop
    internal class PendingInvoke
    {
        public MonoBehaviour owner;
        public string method;
        public float due, rate;
    }

    internal class RunningCoroutine
    {
        public MonoBehaviour owner;
        public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        public object waitFor;
        public Coroutine handle = new Coroutine();
    }

    internal static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        public static readonly List<RunningCoroutine> coroutines = new List<RunningCoroutine>();
        public static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        public static readonly HashSet<Rigidbody2D> bodies = new HashSet<Rigidbody2D>();
        public static event Action Tick, Cleared;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static void RaiseTick() { if (Tick != null) Tick(); }
        public static void RaiseCleared() { if (Cleared != null) Cleared(); }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void RegisterCodePages()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        public static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        public static void Report(Exception e)
        {
            EngineHost.LoggedExceptions.Add(e);
            Debug.LogError(e);
        }

        public static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        // Awake then OnEnable, as when the component's object becomes active.
        public static void Wake(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        public static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active && go.activeInHierarchy) Activate(child.gameObject);
        }

        public static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || !mb.awoken || mb.destroyed) continue;
                coroutines.RemoveAll(r => r.owner == mb);
                if (mb.enabled) Send(mb, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.active) Deactivate(child.gameObject);
        }

        // As in Unity, the whole tree gets OnDisable, then OnDestroy, while it is still whole;
        // only then is it taken apart.
        public static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component comp = (Component)obj;
                MonoBehaviour mb = comp as MonoBehaviour;
                if (mb != null && mb.awoken)
                {
                    if (mb.enabled && comp.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                Forget(comp);
                comp.gameObject.components.Remove(comp);
                return;
            }
            if (go.activeInHierarchy) Deactivate(go);
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
                }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components) Forget(c);
                g.destroyed = true;
                objects.Remove(g);
            }
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, tree);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            invokes.RemoveAll(i => i.owner == c);
            coroutines.RemoveAll(r => r.owner == c);
        }

        public static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new PendingInvoke { owner = owner, method = method, due = Time.now + time, rate = rate });
        }

        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            RunningCoroutine r = new RunningCoroutine { owner = owner };
            r.stack.Push(routine);
            coroutines.Add(r);
            Step(r);
            return r.handle;
        }

        static bool Ready(RunningCoroutine r)
        {
            object w = r.waitFor;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is Coroutine) return ((Coroutine)w).done;
            return true;
        }

        // Runs the coroutine to its next wait; false when it has ended.
        static void Step(RunningCoroutine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); more = false; r.stack.Clear(); }
                if (!more) { if (r.stack.Count > 0) r.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
                r.waitFor = y;
                return;
            }
            r.handle.done = true;
            coroutines.Remove(r);
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (Exception e) { Report(e); }
        }

        public static void Frame(float dt)
        {
            Time.delta = dt;
            Time.now += dt;

            // As in Unity, a script enabled during the Start pass is started in the same pass.
            List<MonoBehaviour> live;
            bool startedAny;
            do
            {
                live = new List<MonoBehaviour>();
                foreach (GameObject go in objects.ToArray())
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components.ToArray())
                        {
                            MonoBehaviour mb = c as MonoBehaviour;
                            if (mb != null && mb.awoken && mb.enabled && !mb.destroyed) live.Add(mb);
                        }
                startedAny = false;
                foreach (MonoBehaviour mb in live)
                    if (!mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    {
                        mb.started = true;
                        startedAny = true;
                        Send(mb, "Start");
                    }
            } while (startedAny);
            // No FixedUpdate message is ever sent here. Unity calls FixedUpdate on each fixed
            // physics step.
            foreach (MonoBehaviour mb in live)
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "Update");

            foreach (Rigidbody2D body in bodies.ToArray())
            {
                if (body.destroyed) { bodies.Remove(body); continue; }
                if (body.gameObject.activeInHierarchy)
                    body.transform.position += new Vector3(body.velocity.x, body.velocity.y, 0) * dt;
            }

            foreach (PendingInvoke inv in invokes.ToArray())
            {
                int guard = 0;
                while (invokes.Contains(inv) && inv.due <= Time.now && guard++ < 1000)
                {
                    if (inv.rate > 0) inv.due += inv.rate; else invokes.Remove(inv);
                    MethodInfo m = FindMethod(inv.owner.GetType(), inv.method, 0);
                    if (m == null) { Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called."); invokes.Remove(inv); break; }
                    Guard(() => m.Invoke(inv.owner, null));
                }
            }

            foreach (RunningCoroutine r in coroutines.ToArray())
                if (coroutines.Contains(r) && Ready(r)) Step(r);

            RaiseTick();

            foreach (MonoBehaviour mb in live)
                if (mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "LateUpdate");

            foreach (KeyValuePair<Object, float> d in pendingDestroy.ToArray())
                if (d.Value <= Time.now)
                {
                    pendingDestroy.Remove(d);
                    DestroyNow(d.Key);
                }

            if (Application.pending != null) LoadScene();
        }

        static void LoadScene()
        {
            string name = Application.pending;
            AsyncOperation op = Application.pendingOperation;
            Application.pending = null;
            Application.pendingOperation = null;
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            Application.loaded = name;
            if (EngineHost.SceneLoaded != null) Guard(() => EngineHost.SceneLoaded(name));
            if (op != null) op.done = true;
        }

        public static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from != null && !(from is Transform)) CopyFields(from, pair.Value, map);
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                GameObject go = pair.Value as GameObject;
                if (go != null) go.active = ((GameObject)pair.Key).active;
            }
            if (clone.activeInHierarchy) Activate(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.active = false;
            go.tag = source.tag;
            go.layer = source.layer;
            if (parent != null) { go.transform.mParent = parent; parent.children.Add(go.transform); }
            go.transform.mLocalPosition = source.transform.mLocalPosition;
            go.transform.mLocalRotation = source.transform.mLocalRotation;
            go.transform.mLocalScale = source.transform.mLocalScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                if (!child.destroyed) CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        // Copies what Unity serializes: public fields and [SerializeField] ones; references to
        // objects inside the copied tree point at their copies.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value;
                    if (CopyValue(f.GetValue(from), f.FieldType, map, out value)) f.SetValue(to, value);
                }
        }

        static bool Copyable(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && !t.IsPrimitive)
                || typeof(Object).IsAssignableFrom(t) || (t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t)
                    && !t.IsGenericType && !t.IsArray && t.Namespace != "System");
        }

        static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (type.IsArray && type.GetArrayRank() == 1 && Copyable(type.GetElementType()))
            {
                if (value == null) return true;
                Array a = (Array)value, b = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e; CopyValue(a.GetValue(i), type.GetElementType(), map, out e); b.SetValue(e, i); }
                result = b;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Copyable(type.GetGenericArguments()[0]))
            {
                if (value == null) return true;
                IList a = (IList)value, b = (IList)Activator.CreateInstance(type);
                foreach (object item in a) { object e; CopyValue(item, type.GetGenericArguments()[0], map, out e); b.Add(e); }
                result = b;
                return true;
            }
            if (!Copyable(type)) return false;
            if (value is Object)
            {
                Object mapped;
                result = map.TryGetValue((Object)value, out mapped) ? mapped : value;
                return true;
            }
            if (value != null && type.IsClass && type != typeof(string))
            {
                object copy = Activator.CreateInstance(value.GetType());
                CopyFields(value, copy, map);
                result = copy;
            }
            return true;
        }
    }

    /// <summary>
    /// The host's side of the engine (the start and the tests): frames, scene loads, input.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>Called after a scene load with the scene's name, to put that scene's objects in.</summary>
        public static Action<string> SceneLoaded;
        /// <summary>Exceptions that scripts threw and the engine logged, as Unity's console would.</summary>
        public static readonly List<Exception> LoggedExceptions = new List<Exception>();

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Frame(float dt) { Engine.Frame(dt); }

        /// <summary>Sets where the pointer is and whether the left button is held.</summary>
        public static void SetMouse(Vector3 position, bool down)
        {
            Input.mouse = position;
            Input.mouseDown = down;
        }

        /// <summary>Delivers a Unity message with one argument (OnTriggerEnter2D, OnApplicationFocus...).</summary>
        public static void SendMessage(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour) Engine.Send((MonoBehaviour)c, message, arg);
        }

        /// <summary>Destroys every object and forgets timers, coroutines, prefs and the scene.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parent == null) Engine.DestroyNow(go);
            Engine.invokes.Clear();
            Engine.coroutines.Clear();
            Engine.pendingDestroy.Clear();
            Engine.bodies.Clear();
            PlayerPrefs.values.Clear();
            Application.pending = null;
            Application.loaded = string.Empty;
            LoggedExceptions.Clear();
            Engine.RaiseCleared();
        }
    }
    #endregion
}
