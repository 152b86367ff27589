// The engine stand-in's core (stands in for Unity's player loop): object registry, lifecycle messages, destruction,
// scenes and the fixed-step frame loop that the host drives. Own code.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        /// <summary>One frame is 1/60 s of game time.</summary>
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> delayedDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static string pendingScene;
        internal static AsyncOperation pendingOperation;
        static int deferDepth;
        static float fixedAccumulator;

        /// <summary>Where Debug.Log and the engine's own lines go.</summary>
        public static TextWriter Log = Console.Out;
        public static string ActiveScene { get; private set; } = "";
        public static bool QuitRequested { get; internal set; }

        /// <summary>Raised at the start of each frame, before Start, FixedUpdate and Update: the input stand-ins dispatch here.</summary>
        public static event Action BeforeUpdate;
        /// <summary>Raised after Update, coroutines and Invoke: tweens are ticked here.</summary>
        public static event Action AfterUpdate;
        /// <summary>Raised at each fixed step, after FixedUpdate: physics steps here.</summary>
        public static event Action FixedStep;
        /// <summary>Raised at the very end of each frame: per-frame input state is cleared here.</summary>
        public static event Action EndOfFrame;
        /// <summary>Raised by Reset so each stand-in can clear its static state.</summary>
        public static event Action Resetting;
        public static event Action<string> SceneLoaded;

        // ---------------- registry ----------------
        internal static void Register(GameObject go) => objects.Add(go);
        internal static void RegisterComponent(Component c) => components.Add(c);
        internal static void UnregisterComponent(Component c) => components.Remove(c);
        internal static List<GameObject> LiveObjects() => objects.FindAll(o => !o.destroyed);

        internal static List<Object> FindAll(Type type, bool includeInactive)
        {
            var list = new List<Object>();
            if (type == typeof(GameObject))
            {
                foreach (GameObject go in objects)
                    if (!go.destroyed && (go.activeInHierarchy || includeInactive && !IsPrefab(go))) list.Add(go);
                return list;
            }
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !type.IsInstanceOfType(c)) continue;
                if (c.owner.activeInHierarchy || includeInactive && !IsPrefab(c.owner)) list.Add(c);
            }
            return list;
        }

        internal static bool IsPrefab(GameObject go)
        {
            for (Transform t = go.transformComponent; t != null; t = t.parentTransform)
                if (t.gameObject.isPrefab) return true;
            return false;
        }

        /// <summary>All live root objects, for the host's dump.</summary>
        public static List<GameObject> Roots() => objects.FindAll(o => !o.destroyed && o.transformComponent.parentTransform == null && !o.isPrefab);

        /// <summary>A template GameObject outside every scene, for Instantiate and Resources.</summary>
        public static GameObject NewPrefab(string name, bool rect = false)
        {
            var go = new GameObject(name, rect);
            go.isPrefab = true;
            return go;
        }

        // ---------------- lifecycle ----------------
        /// <summary>Runs body with Awake/OnEnable held back, then sends them to every object that is now active.</summary>
        public static void Deferred(Action body)
        {
            deferDepth++;
            try { body(); }
            finally { deferDepth--; }
            if (deferDepth == 0) RefreshAll();
        }

        internal static void RefreshAll()
        {
            foreach (Component c in components.ToArray()) Refresh(c);
        }

        internal static void ComponentAdded(Component c) => Refresh(c);
        internal static void EnabledChanged(Behaviour b) => Refresh(b);
        internal static void ActiveChanged(GameObject go)
        {
            foreach (Component c in go.GetComponentsInChildren<Component>(true)) Refresh(c);
        }

        /// <summary>Brings one component's Awake/OnEnable/OnDisable state in line with its object's state.</summary>
        internal static void Refresh(Component c)
        {
            if (deferDepth > 0 || c.destroyed || c.owner == null) return;
            bool active = c.owner.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Lifecycle.Call(c, "Awake");
                if (c.destroyed) return;
                active = c.owner.activeInHierarchy;
            }
            bool should = active && (!(c is Behaviour b) || b.enabledFlag);
            if (should && !c.enabledLive)
            {
                c.enabledLive = true;
                Lifecycle.Call(c, "OnEnable");
            }
            else if (!should && c.enabledLive)
            {
                c.enabledLive = false;
                Lifecycle.Call(c, "OnDisable");
            }
            if (!active && c is MonoBehaviour mb) { Coroutines.StopAll(mb); }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (Component c in components.ToArray())
                {
                    if (c.started || !c.enabledLive || c.destroyed) continue;
                    c.started = true;
                    any = true;
                    object r = Lifecycle.Call(c, "Start");
                    if (r is System.Collections.IEnumerator e && c is MonoBehaviour mb && !mb.destroyed) mb.StartCoroutine(e);
                }
                if (!any) break;
            }
        }

        static void CallAll(string message)
        {
            foreach (Component c in components.ToArray())
                if (c.started && c.enabledLive && !c.destroyed) Lifecycle.Call(c, message);
        }

        // ---------------- destruction ----------------
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0) delayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = go.GetComponentsInChildren<Component>(true);
                foreach (Component c in all)
                    if (c.enabledLive) { c.enabledLive = false; Lifecycle.Call(c, "OnDisable"); }
                foreach (Component c in all)
                    if (c.awoken && !c.destroyed) { c.awoken = false; Lifecycle.Call(c, "OnDestroy"); }
                go.transformComponent.parentTransform?.children.Remove(go.transformComponent);
                go.transformComponent.parentTransform = null;
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                {
                    foreach (Component c in t.gameObject.components) Kill(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            else if (obj is Component comp)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
                    return;
                }
                if (comp.enabledLive) { comp.enabledLive = false; Lifecycle.Call(comp, "OnDisable"); }
                if (comp.awoken) Lifecycle.Call(comp, "OnDestroy");
                comp.owner?.components.Remove(comp);
                Kill(comp);
            }
            else obj.destroyed = true;
        }

        static void Kill(Component c)
        {
            c.destroyed = true;
            components.Remove(c);
            if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
        }

        static void ProcessDestroys()
        {
            for (int i = delayedDestroy.Count - 1; i >= 0; i--)
            {
                if (Time.time + 1e-5f >= delayedDestroy[i].Value)
                {
                    Object o = delayedDestroy[i].Key;
                    delayedDestroy.RemoveAt(i);
                    if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o);
                }
            }
            while (pendingDestroy.Count > 0)
            {
                Object o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (!o.destroyed) DestroyNow(o);
            }
        }

        // ---------------- scenes ----------------
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static bool HasScene(string name) => scenes.ContainsKey(name);

        /// <summary>Asks for a scene; it replaces the current one at the end of the frame.</summary>
        internal static bool RequestScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return false;
            }
            pendingScene = name;
            return true;
        }

        /// <summary>Replaces the scene now: every object not kept by DontDestroyOnLoad is destroyed, then the builder runs.</summary>
        public static void LoadSceneNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                RequestScene(name);
                return;
            }
            pendingScene = null;
            foreach (GameObject go in Roots())
                if (!go.keepOnLoad) DestroyNow(go);
            ActiveScene = name;
            Time.levelLoadTime = Time.time;
            Deferred(build);
            SceneLoaded?.Invoke(name);
        }

        // ---------------- frame loop ----------------
        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Step()
        {
            // Every frame adds exactly 1/60 s of unscaled time, however long the real frame took,
            // unlike Unity, where deltaTime follows the measured frame length. With timeScale 0.5,
            // each frame adds 1/120 s to Time.time and to the fixed accumulator.
            float scaled = FrameTime * Time.timeScale;
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.time += scaled;

            BeforeUpdate?.Invoke();
            RunStarts();
            fixedAccumulator += scaled;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                FixedStep?.Invoke();
            }
            Time.deltaTime = scaled;

            RunStarts();
            CallAll("Update");
            Coroutines.Run(Coroutines.Phase.Update);
            AfterUpdate?.Invoke();
            CallAll("LateUpdate");
            Coroutines.Run(Coroutines.Phase.EndOfFrame);
            ProcessDestroys();
            EndOfFrame?.Invoke();

            // An async scene load has no loading time here. Progress jumps to 0.9 at the end of
            // the frame, and the scene is swapped in at the end of the first frame in which
            // allowSceneActivation is true, unlike Unity, which loads in the background over later
            // frames.
            if (pendingOperation != null)
            {
                AsyncOperation op = pendingOperation;
                if (op.progressValue < 0.9f) op.progressValue = 0.9f;
                if (op.allowSceneActivation)
                {
                    pendingOperation = null;
                    pendingScene = null;
                    LoadSceneNow(op.sceneName);
                    op.Finish();
                }
            }
            if (pendingScene != null) LoadSceneNow(pendingScene);
        }

        /// <summary>Runs frames for the given seconds of game time (unscaled frames).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        /// <summary>Clears every object and all static engine state, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear();
            components.Clear();
            pendingDestroy.Clear();
            delayedDestroy.Clear();
            scenes.Clear();
            pendingScene = null;
            pendingOperation = null;
            fixedAccumulator = 0;
            ActiveScene = "";
            QuitRequested = false;
            Time.ResetClock();
            Coroutines.Clear();
            Resources.Clear();
            PlayerPrefs.Unload();
            InputState.Clear();
            // Random is seeded with 0 on every reset, so a run repeats the same sequence, unlike
            // Unity, which gives it a different seed at each start.
            UnityEngine.Random.InitState(0);
            Resetting?.Invoke();
        }
    }
}
