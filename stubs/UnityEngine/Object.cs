// Stand-in for the Unity engine (UnityEngine): Object identity, Destroy, Instantiate, Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool m_destroyed;
        string m_name;
        public virtual string name { get => m_name; set => m_name = value; }

        // A destroyed object compares equal to null, as in Unity.
        static bool Eq(Object a, Object b)
        {
            if (b is null) return a is null || a.m_destroyed;
            if (a is null) return b.m_destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator ==(Object a, Object b) => Eq(a, b);
        public static bool operator !=(Object a, Object b) => !Eq(a, b);
        public static implicit operator bool(Object o) => !Eq(o, null);
        public override bool Equals(object o) => o is Object ob ? Eq(this, ob) : o is null && m_destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object obj, float t = 0f) { if (obj is not null) EngineLoop.QueueDestroy(obj, t); }

        public static T[] FindObjectsOfType<T>() where T : Object =>
            EngineLoop.s_objects.Where(g => !g.m_destroyed && g.activeInHierarchy)
                .SelectMany(g => g.m_comps.Prepend<Object>(g).OfType<T>()).ToArray();

        public static T Instantiate<T>(T original) where T : Object => Clone(original);

        // Clones the whole hierarchy of the original's GameObject with every component and field value;
        // references into the cloned hierarchy are remapped to the clones.
        static T Clone<T>(T original) where T : Object
        {
            GameObject src = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = Shell(src, map);
            foreach (var kv in map)
                if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
            root.name = src.name + "(Clone)";
            root.transform.position = src.transform.position;
            Register(root);
            if (root.activeInHierarchy) root.Propagate(true);
            return (T)map[original];
        }

        static GameObject Shell(GameObject s, Dictionary<Object, Object> map)
        {
            var g = new GameObject(s.name, false) { layer = s.layer, m_activeSelf = s.m_activeSelf };
            map[s] = g;
            foreach (var c in s.m_comps)
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_go = g;
                g.m_comps.Add(cc);
                map[c] = cc;
            }
            foreach (var ch in s.transform.m_children)
                Shell(ch.gameObject, map).transform.Attach(g.transform);
            return g;
        }

        static void Register(GameObject g)
        {
            EngineLoop.s_objects.Add(g);
            foreach (var mb in g.m_comps.OfType<MonoBehaviour>()) EngineLoop.s_behaviours.Add(mb);
            foreach (var ch in g.transform.m_children) Register(ch.gameObject);
        }

        static readonly Dictionary<Type, FieldInfo[]> s_fields = new();
        static FieldInfo[] Fields(Type t)
        {
            if (s_fields.TryGetValue(t, out var fs)) return fs;
            var l = new List<FieldInfo>();
            // Private fields are copied as well unless marked NonSerialized, while Unity's
            // Instantiate copies only public or SerializeField fields.
            for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                l.AddRange(b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false)));
            return s_fields[t] = l.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map, depth));
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Delegate d when d.Target is Object dt && map.TryGetValue(dt, out var c):
                    return Delegate.CreateDelegate(d.GetType(), c, d.Method);
                case string or Delegate or ValueType: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(Copy(e, map, depth));
                    return nl;
                // Gives the clone a new dictionary with the same entries; Unity does not serialize
                // dictionaries.
                case IDictionary: return Activator.CreateInstance(v.GetType(), v);
            }
            Type t = v.GetType();
            // Instances of classes not marked Serializable, and of System types, are shared with
            // the clone, whereas in Unity such fields are not serialized and keep whatever value
            // the new component is constructed with.
            if (!t.IsDefined(typeof(SerializableAttribute), false) || depth > 8 || t.Namespace?.StartsWith("System") == true) return v;
            object n = RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }
}
