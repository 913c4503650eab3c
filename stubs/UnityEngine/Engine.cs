// Stand-in for Unity's player loop and object registry (stub-only): frames, message dispatch, lifecycle, destruction, scene build deferral.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();
        static int building;
        static long frames;
        static double fixedClock;

        public static IEnumerable<GameObject> AllGameObjects
        {
            get
            {
                foreach (GameObject g in objects.ToArray())
                    if (!g.destroyed && !g.IsAsset) yield return g;
            }
        }

        public static void Reset()
        {
            foreach (GameObject g in objects) g.destroyed = true;
            foreach (Component c in components) { c.destroyed = true; if (c is Behaviour) ((Behaviour)c).running = false; }
            foreach (Coroutine c in coroutines.ToArray()) c.Stop();
            objects.Clear();
            components.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            building = 0;
            frames = 0;
            fixedClock = 0;
            Time.Reset();
            Input.Reset();
            Physics2D.ResetState();
            SceneManagement.SceneManager.ResetState();
        }

        public static void MakePrefab(GameObject root)
        {
            root.assetRoot = true;
            RefreshTree(root);
        }

        public static void Run(float seconds)
        {
            // Frames here are always 1/60 of a second, so 1 second runs 60 frames and 0.01 seconds
            // still runs 1; Unity's frame length follows real time.
            long n = (long)Math.Ceiling(seconds * 60.0 - 1e-6);
            for (long i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            frames++;
            Time.frameCount = (int)frames;
            double now = frames / 60.0;
            Time.time = (float)now;
            Time.deltaTime = Time.FrameLength;
            SceneManagement.SceneManager.Tick();
            StartPass();
            while (fixedClock + Time.fixedDeltaTime <= now + 1e-9)
            {
                fixedClock += Time.fixedDeltaTime;
                Time.fixedTime = (float)fixedClock;
                Time.time = (float)fixedClock;
                Time.deltaTime = Time.fixedDeltaTime;
                Dispatch("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Time.time = (float)now;
            Time.deltaTime = Time.FrameLength;
            StartPass();
            Dispatch("Update");
            RunCoroutines(false);
            foreach (Behaviour b in behaviours.ToArray())
                if (b.running && b is Animator) ((Animator)b).Tick(Time.deltaTime);
            Dispatch("LateUpdate");
            foreach (Component c in components.ToArray())
                if (c is TrailRenderer && !c.destroyed && !c.gameObject.IsAsset) ((TrailRenderer)c).Sample();
            // OnGUI is sent once per frame here; Unity sends it several times per frame, for
            // layout and for each GUI event.
            Dispatch("OnGUI");
            RunCoroutines(true);
            // Destroyed objects go away here at the very end of the frame, after end-of-frame
            // coroutines; Unity finishes destroying them after the Update loop, before rendering.
            ProcessDestroys();
            Input.NextFrame();
        }

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            if (building > 0) g.pendingBuild = true;
        }

        internal static void RegisterComponent(Component c)
        {
            components.Add(c);
            if (c is Behaviour) behaviours.Add((Behaviour)c);
        }

        static bool Live(GameObject g)
        {
            return !g.destroyed && !g.pendingBuild && g.ActiveChain && !g.IsAsset;
        }

        // Brings a behaviour's lifecycle in line with its object's state: Awake once active, OnEnable/OnDisable on changes.
        internal static void UpdateState(Behaviour b)
        {
            GameObject g = b.owner;
            if (b.destroyed || g == null || g.destroyed) return;
            bool live = Live(g);
            if (live && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
                live = !b.destroyed && Live(g);
            }
            bool want = live && b.enabledFlag && !b.destroyed;
            if (want && !b.running)
            {
                b.running = true;
                Send(b, "OnEnable");
            }
            else if (!want && b.running)
            {
                b.running = false;
                Send(b, "OnDisable");
            }
            if (!Live(g) && b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
        }

        internal static void RefreshTree(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Component c in g.components.ToArray())
                if (c is Behaviour) UpdateState((Behaviour)c);
            foreach (Transform t in g.transform.children.ToArray())
                RefreshTree(t.gameObject);
        }

        // Scene builders run with lifecycle messages held back; afterwards Awake+OnEnable go object by object in creation order.
        internal static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally
            {
                building--;
                if (building == 0)
                {
                    List<GameObject> built = new List<GameObject>();
                    foreach (GameObject g in objects.ToArray())
                        if (g.pendingBuild) { g.pendingBuild = false; built.Add(g); }
                    foreach (GameObject g in built)
                    {
                        if (g.destroyed) continue;
                        foreach (Component c in g.components.ToArray())
                            if (c is Behaviour) UpdateState((Behaviour)c);
                    }
                }
            }
        }

        internal static void UnloadScene()
        {
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.transform.parentTransform == null && !g.keepOnLoad && !g.IsAsset) DestroyNow(g);
            Compact();
        }

        static void StartPass()
        {
            foreach (Behaviour b in behaviours.ToArray()) EnsureStarted(b);
        }

        // As in Unity, a behaviour destroyed before its first frame (say in Awake) never starts.
        static void EnsureStarted(Behaviour b)
        {
            if (!b.running || b.started || b.destroyed || pendingDestroy.Contains(b.owner) || pendingDestroy.Contains(b)) return;
            b.started = true;
            Send(b, "Start");
        }

        static void Dispatch(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (!b.running || b.destroyed) continue;
                MethodInfo m = FindMessage(b.GetType(), message, 0);
                if (m == null) continue;
                EnsureStarted(b);
                if (b.running && !b.destroyed) Call(b, m, null);
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.Ready(endOfFrame)) c.Step();
        }

        static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            Compact();
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            GameObject g = o as GameObject;
            Component comp = o as Component;
            if (g != null)
            {
                List<GameObject> tree = new List<GameObject>();
                CollectTree(g, tree);
                foreach (GameObject x in tree)
                    foreach (Component c in x.components.ToArray()) Retire(c);
                foreach (GameObject x in tree)
                {
                    x.destroyed = true;
                    foreach (Component c in x.components) c.destroyed = true;
                }
                g.transform.AttachRaw(null);
            }
            else if (comp != null)
            {
                // Destroying a Transform silently does nothing here; Unity logs an error telling
                // the caller to destroy the game object instead.
                if (comp is Transform) return;
                Retire(comp);
                comp.destroyed = true;
                if (comp.owner != null) comp.owner.components.Remove(comp);
            }
            else o.destroyed = true;
        }

        static void CollectTree(GameObject g, List<GameObject> tree)
        {
            if (g.destroyed) return;
            tree.Add(g);
            foreach (Transform t in g.transform.children.ToArray()) CollectTree(t.gameObject, tree);
        }

        /// <summary>
        /// Only OnDisable is sent on destruction; this stub never sends OnDestroy, which Unity
        /// calls on destroyed scripts that had been active.
        /// </summary>
        static void Retire(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null) return;
            if (b.running)
            {
                b.running = false;
                Send(b, "OnDisable");
            }
            if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
        }

        // Message lookup by name: most derived type first, private included; cached per type.
        internal static MethodInfo FindMessage(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            MethodInfo found;
            if (messageCache.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(Behaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length != argCount) continue;
                    found = m;
                    break;
                }
            }
            messageCache[key] = found;
            return found;
        }

        internal static void Send(Behaviour b, string name)
        {
            MethodInfo m = FindMessage(b.GetType(), name, 0);
            if (m != null) Call(b, m, null);
        }

        // Sends to every behaviour of the object (trigger messages and animation events reach disabled behaviours too).
        internal static void SendToObject(GameObject g, string name, object arg)
        {
            int argc = arg == null ? 0 : 1;
            foreach (Component c in g.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.destroyed || !b.awoken) continue;
                MethodInfo m = FindMessage(b.GetType(), name, argc);
                if (m != null) Call(b, m, argc == 0 ? null : new[] { arg });
            }
        }

        static void Call(Behaviour b, MethodInfo m, object[] args)
        {
            object result;
            try { result = m.Invoke(b, args); }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return;
            }
            // Any message returning an IEnumerator is started as a coroutine here; Unity allows
            // that for Start and collision or trigger messages, not for Awake or Update.
            if (result is IEnumerator && b is MonoBehaviour) ((MonoBehaviour)b).StartCoroutine((IEnumerator)result);
        }

        // Unity logs an exception from a message or coroutine step and keeps running.
        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string where = null;
            if (e.StackTrace != null)
            {
                string[] lines = e.StackTrace.Split('\n');
                if (lines.Length > 0) where = lines[0].Trim();
            }
            // Unity logs through Debug.LogException with the whole stack; here one line with the
            // type, message and top stack frame goes to standard output.
            Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + (where == null ? "" : " " + where));
        }
    }
}
