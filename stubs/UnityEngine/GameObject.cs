// Stand-in for the Unity engine (UnityEngine): GameObject, Component, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> m_comps = new();
        [NonSerialized] internal bool m_activeSelf = true;
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool register)
        {
            this.name = name;
            if (!register) return;
            m_comps.Add(new Transform { m_go = this });
            EngineLoop.s_objects.Add(this);
        }

        public Transform transform => (Transform)m_comps[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_activeSelf && (transform.m_parent == null || transform.m_parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (was != activeInHierarchy) Propagate(!was);
        }

        // Sends Awake/OnEnable or OnDisable down the active part of the hierarchy.
        internal void Propagate(bool on)
        {
            foreach (var mb in m_comps.OfType<MonoBehaviour>().ToArray())
                if (on) mb.Activate(); else mb.Deactivate();
            foreach (var ch in transform.m_children.ToArray())
                if (ch.gameObject.m_activeSelf) ch.gameObject.Propagate(on);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return transform as RectTransform ?? RectTransform.Replace(transform);
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_type) == null) AddComponent(r.m_type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_go = this;
            m_comps.Add(c);
            if (c is MonoBehaviour mb)
            {
                EngineLoop.s_behaviours.Add(mb);
                if (activeInHierarchy) mb.Activate();
            }
            return c;
        }

        public T GetComponent<T>() => m_comps.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => m_comps.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => m_comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(l, includeInactive);
            return l.ToArray();
        }
        void Collect<T>(List<T> l, bool inactive)
        {
            if (!inactive && !activeInHierarchy) return;
            l.AddRange(m_comps.OfType<T>());
            foreach (var ch in transform.m_children) ch.gameObject.Collect(l, inactive);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_go;
        public GameObject gameObject => m_go;
        public Transform transform => m_go.transform;
        public override string name { get => m_go.name; set => m_go.name = value; }
        public T GetComponent<T>() => m_go.GetComponent<T>();
        public T[] GetComponents<T>() => m_go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
    }

    // Positions ignore rotation: world = parent world + local scaled by the parents' scales.
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal List<Transform> m_children = new();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => m_parent; set => SetParent(value); }
        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
        internal Vector3 lossyScale => m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition);
            set => localPosition = m_parent == null ? value : Div(value - m_parent.position, m_parent.lossyScale);
        }
        static Vector3 Div(Vector3 a, Vector3 b) => new(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 wp = position, ws = lossyScale;
            bool was = gameObject.activeInHierarchy;
            Attach(p);
            if (worldPositionStays)
            {
                position = wp;
                localScale = p == null ? ws : Div(ws, p.lossyScale);
            }
            if (was != gameObject.activeInHierarchy) gameObject.Propagate(!was);
        }
        internal void Attach(Transform p)
        {
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
        }

        // Direct-child path lookup, e.g. "a/b"; inactive children included.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
                if ((t = t.m_children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// anchoredPosition here is just the local x and y with z kept, whereas Unity measures it
        /// from the anchors' reference point.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        /// <summary>
        /// The rectangle is always centred on the position with sizeDelta as its full size, as if
        /// the pivot were fixed at the centre and the anchors met at one point; Unity derives it
        /// from the actual pivot and anchors.
        /// </summary>
        public Rect rect => new(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        // Bottom-left, top-left, top-right, bottom-right in world space.
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            Vector3 s = lossyScale, p = position;
            corners[0] = p + Vector3.Scale(s, new Vector3(r.x, r.y));
            corners[1] = p + Vector3.Scale(s, new Vector3(r.x, r.y + r.height));
            corners[2] = p + Vector3.Scale(s, new Vector3(r.x + r.width, r.y + r.height));
            corners[3] = p + Vector3.Scale(s, new Vector3(r.x + r.width, r.y));
        }

        // Turns a GameObject's plain Transform into a RectTransform in place, as UI components do.
        internal static RectTransform Replace(Transform t)
        {
            var r = new RectTransform { m_go = t.m_go, localPosition = t.localPosition, localScale = t.localScale };
            t.m_go.m_comps[0] = r;
            if (t.m_parent != null) t.m_parent.m_children[t.m_parent.m_children.IndexOf(t)] = r;
            r.m_parent = t.m_parent;
            r.m_children = t.m_children;
            foreach (var c in r.m_children) c.m_parent = r;
            return r;
        }
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 w = cam == null ? screenPoint : cam.ScreenToWorld(screenPoint);
            // Always returns true and ignores rotation; Unity returns false when the ray through
            // the screen point misses the rectangle's plane.
            localPoint = Vector3.Scale(w - rect.position, new Vector3(1 / rect.lossyScale.x, 1 / rect.lossyScale.y, 1));
            return true;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_type;
        public RequireComponent(Type type) => m_type = type;
    }
}
