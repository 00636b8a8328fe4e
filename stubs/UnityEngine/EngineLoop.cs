// Stand-in for the Unity engine (UnityEngine): the frame loop, scene model and host API.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_objects = new();
        internal static readonly List<MonoBehaviour> s_behaviours = new();
        internal static readonly List<Coroutine> s_coroutines = new();
        static readonly List<(Object obj, double at)> s_destroy = new();
        static readonly Dictionary<string, Action> s_scenes = new();
        static readonly HashSet<(Collider, Collider)> s_overlaps = new();
        static (string name, AsyncOperation op)? s_pendingScene;
        static double s_fixedAcc;
        internal static int s_frame;
        public static bool HasQuit;

        public static void RegisterScene(string name, Action build) => s_scenes[name] = build;

        // Drops every object at once (no callbacks) and clears the engine's statics.
        public static void Reset()
        {
            foreach (var g in s_objects) Kill(g);
            s_objects.Clear(); s_behaviours.Clear(); s_coroutines.Clear(); s_destroy.Clear(); s_overlaps.Clear();
            s_pendingScene = null; s_fixedAcc = 0; s_frame = 0; HasQuit = false;
            Time.s_time = 0; Time.deltaTime = 0;
            Input.Clear(); Input.EndFrame();
            Application.ResetStatics();
            PlayerPrefs.Unload();
        }

        public static void LoadScene(string name)
        {
            Reset();
            Build(name);
        }
        static void Build(string name)
        {
            if (s_scenes.TryGetValue(name, out var b)) b(); else Debug.LogError("Scene '" + name + "' is not registered");
        }

        public static void Run(float seconds, float dt = 1f / 30f)
        {
            double end = Time.s_time + seconds - 1e-6;
            while (Time.s_time < end && !HasQuit) Step(dt);
        }

        // input: the host's UI event (a click), handled after the pending Starts as Unity's event system does.
        public static void Step(float dt = 1f / 30f, Action input = null)
        {
            if (HasQuit) return;
            s_frame++;
            Time.s_time += dt;
            Time.deltaTime = dt;
            Input.BeginFrame();
            foreach (var mb in Live()) if (!mb.m_started && mb.isActiveAndEnabled) { mb.m_started = true; StartOf(mb); }
            input?.Invoke();
            foreach (var mb in Live()) if (mb.m_started && mb.isActiveAndEnabled) mb.Send("Update");
            RunCoroutines();
            // Unity runs the FixedUpdate steps before Update in a frame; here they come after
            // Update and the coroutines.
            for (s_fixedAcc += dt; s_fixedAcc >= Time.fixedDeltaTime - 1e-6; s_fixedAcc -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var mb in Live()) if (mb.m_started && mb.isActiveAndEnabled) mb.Send("FixedUpdate");
                // Only enter messages are sent and no Rigidbody is needed; Unity also sends
                // OnTriggerStay and OnTriggerExit and needs a Rigidbody on one side.
                Triggers();
                Time.deltaTime = dt;
            }
            foreach (var mb in Live()) if (mb.m_started && mb.isActiveAndEnabled) mb.Send("LateUpdate");
            if (!HasQuit) EndOfFrame();
            Input.EndFrame();
        }

        static IEnumerable<MonoBehaviour> Live() => s_behaviours.ToArray().Where(m => !m.m_destroyed);
        static void StartOf(MonoBehaviour mb)
        {
            if (mb.Send("Start") is System.Collections.IEnumerator e) mb.StartCoroutine(e);
        }

        static void RunCoroutines()
        {
            // A coroutine ends here only when its owner is destroyed; Unity also stops it when the
            // owner's GameObject is deactivated.
            foreach (var c in s_coroutines.ToArray())
                if (!c.m_done && c.m_owner.m_destroyed) c.m_done = true;
                else if (!c.m_done && c.Due) c.Advance();
            s_coroutines.RemoveAll(c => c.m_done);
        }

        // Starts OnTriggerEnter on both sides when two colliders begin to overlap and one is a trigger.
        static void Triggers()
        {
            var cols = s_objects.Where(g => !g.m_destroyed && g.activeInHierarchy)
                .SelectMany(g => g.m_comps.OfType<Collider>()).Where(c => c.enabled && !c.m_destroyed).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                    if ((cols[i].isTrigger || cols[j].isTrigger) && cols[i].gameObject != cols[j].gameObject && cols[i].Overlaps(cols[j]))
                        now.Add((cols[i], cols[j]));
            foreach (var p in now.Where(p => !s_overlaps.Contains(p)).ToArray())
            {
                Message(p.Item1.gameObject, "OnTriggerEnter", p.Item2);
                Message(p.Item2.gameObject, "OnTriggerEnter", p.Item1);
            }
            s_overlaps.Clear();
            s_overlaps.UnionWith(now);
        }

        static void Message(GameObject g, string msg, params object[] args)
        {
            // Disabled behaviours are skipped here, although Unity sends trigger messages to
            // disabled MonoBehaviours too.
            foreach (var mb in g.m_comps.OfType<MonoBehaviour>().ToArray()) if (mb.isActiveAndEnabled && !mb.m_destroyed) mb.Send(msg, args);
        }

        public static void SetFocus(bool focus)
        {
            foreach (var mb in Live()) if (mb.isActiveAndEnabled) mb.Send("OnApplicationFocus", focus);
        }

        internal static void QueueDestroy(Object obj, float delay) => s_destroy.Add((obj, delay > 0 ? Time.s_time + delay : -1));

        internal static AsyncOperation QueueScene(string name)
        {
            var op = new AsyncOperation();
            s_pendingScene = (name, op);
            return op;
        }

        static void EndOfFrame()
        {
            while (true)
            {
                var due = s_destroy.Where(d => d.at <= Time.s_time + 1e-6).ToArray();
                if (due.Length == 0) break;
                s_destroy.RemoveAll(d => d.at <= Time.s_time + 1e-6);
                foreach (var d in due) DestroyNow(d.obj);
            }
            if (s_pendingScene is { } ps)
            {
                s_pendingScene = null;
                // Every root object is destroyed, including any that Unity would keep through
                // DontDestroyOnLoad.
                foreach (var g in s_objects.Where(g => g.transform.m_parent == null).ToArray()) DestroyNow(g);
                Build(ps.name);
                ps.op.isDone = true;
            }
        }

        // Unity's destruction: OnDisable then OnDestroy (for awoken behaviours), then the object is gone.
        internal static void DestroyNow(Object o)
        {
            if (o.m_destroyed) return;
            if (o is GameObject g)
            {
                foreach (var ch in g.transform.m_children.ToArray()) DestroyNow(ch.gameObject);
                foreach (var c in g.m_comps.ToArray()) if (c is Transform) c.m_destroyed = true; else DestroyNow(c);
                g.m_destroyed = true;
                g.transform.Attach(null);
                s_objects.Remove(g);
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Deactivate();
                    if (mb.m_awoken) mb.Send("OnDestroy");
                    s_behaviours.Remove(mb);
                }
                c.m_destroyed = true;
                c.gameObject.m_comps.Remove(c);
            }
            else o.m_destroyed = true;
        }

        static void Kill(GameObject g)
        {
            g.m_destroyed = true;
            foreach (var c in g.m_comps) c.m_destroyed = true;
        }

        // Application.Quit: OnApplicationQuit everywhere, every object destroyed, PlayerPrefs saved.
        internal static void Quit()
        {
            foreach (var mb in Live()) if (mb.gameObject.activeInHierarchy) mb.Send("OnApplicationQuit");
            foreach (var g in s_objects.Where(g => g.transform.m_parent == null).ToArray()) DestroyNow(g);
            PlayerPrefs.Save();
            HasQuit = true;
        }
    }
}
