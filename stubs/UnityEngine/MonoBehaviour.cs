// Stand-in for the Unity engine (UnityEngine): Behaviour, MonoBehaviour life cycle and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && mb.m_awoken && gameObject.activeInHierarchy)
                    if (value) mb.Activate(); else mb.Deactivate(false);
            }
        }
        public bool isActiveAndEnabled => m_enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_onEnabled, m_started;

        internal void Activate()
        {
            if (m_destroyed) return;
            if (!m_awoken) { m_awoken = true; Send("Awake"); }
            if (enabled && !m_onEnabled && gameObject.activeInHierarchy) { m_onEnabled = true; Send("OnEnable"); }
        }
        // Deactivating the object (not just disabling the behaviour) stops its coroutines.
        internal void Deactivate(bool objectOff = true)
        {
            if (objectOff) StopAllCoroutines();
            if (m_onEnabled) { m_onEnabled = false; Send("OnDisable"); }
        }

        static readonly Dictionary<(Type, string), MethodInfo> s_msgs = new();
        // Calls a message method (private ones too) by name; exceptions are logged as Unity does.
        internal object Send(string msg, params object[] args)
        {
            Type t = GetType();
            if (!s_msgs.TryGetValue((t, msg), out var mi))
            {
                for (Type b = t; mi == null && b != typeof(MonoBehaviour); b = b.BaseType)
                    mi = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == msg && m.GetParameters().Length == args.Length);
                s_msgs[(t, msg)] = mi;
            }
            if (mi == null) return null;
            try { return mi.Invoke(this, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineLoop.s_coroutines.Add(c);
            c.Advance();
            return c;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in EngineLoop.s_coroutines) if (c.m_owner == this && c.m_root == routine) c.m_done = true;
        }
        public void StopAllCoroutines()
        {
            foreach (var c in EngineLoop.s_coroutines) if (c.m_owner == this) c.m_done = true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) => m_seconds = seconds;
    }

    // A running coroutine: a stack of nested enumerators and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        readonly Stack<IEnumerator> m_stack = new();
        internal bool m_done;
        int m_frame;
        double m_until;
        Coroutine m_waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_root = routine;
            m_stack.Push(routine);
        }

        internal bool Due => EngineLoop.s_frame > m_frame && Time.s_time >= m_until - 1e-6 && (m_waitFor == null || m_waitFor.m_done);

        internal void Advance()
        {
            while (!m_done)
            {
                if (m_stack.Count == 0) { m_done = true; return; }
                IEnumerator top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); m_done = true; return; }
                if (!more) { m_stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator ie) { m_stack.Push(ie); continue; }
                m_frame = EngineLoop.s_frame;
                m_waitFor = y as Coroutine;
                m_until = y is WaitForSeconds w ? Time.s_time + w.m_seconds : 0;
                return;
            }
        }
    }
}
