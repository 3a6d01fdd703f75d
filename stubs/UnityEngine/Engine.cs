// Stands in for the Unity engine: the player loop, which the host drives.
//
//   Engine.Build(() => { ... })  builds objects without messages; when it returns, the objects made in
//                                it that are not registered assets (Resources.Register) join the scene:
//                                Awake then OnEnable for each component of each active object, in
//                                creation order.
//   Engine.Step()                one frame of 1/60 s, in this order: Time advances; Input.NewFrame();
//                                Start for behaviours not yet started; Physics2D.Step(deltaTime); Update;
//                                coroutines; LateUpdate; Renderer.UpdateVisibility(); the Destroys that
//                                are due; a pending scene load.
//   Engine.Run(seconds)          steps frames for that long.
//   Engine.errors                every exception a message or coroutine threw (also on stderr).
//   Engine.Quit()                sends OnApplicationQuit once (Application.Quit calls it).
//   Engine.Reset()               destroys every scene object, DontDestroyOnLoad ones too, and resets
//                                Time and the active scene (for tests). Registered assets stay.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<Exception> errors = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static List<GameObject> pending = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> timedDestroys = new List<KeyValuePair<Object, double>>();
        static int buildDepth;
        static bool quitSent;

        internal static bool InFrame { get; private set; }

        internal static void Report(Exception e)
        {
            Debug.LogException(e);
            errors.Add(e);
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }

        // ---- building ----

        public static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            finally { EndBuild(); }
        }

        internal static void BeginBuild() { buildDepth++; }

        internal static void EndBuild()
        {
            if (--buildDepth > 0) return;
            while (pending.Count > 0)
            {
                var made = pending;
                pending = new List<GameObject>();
                foreach (var go in made)
                {
                    if (!go.pending) continue;
                    go.pending = false;
                }
                foreach (var go in made)
                    if (go.InScene)
                        foreach (var c in go.components.ToArray()) Refresh(c);
            }
        }

        internal static void AddObject(GameObject go)
        {
            objects.Add(go);
            if (buildDepth > 0)
            {
                go.pending = true;
                pending.Add(go);
            }
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            components.Add(c);
        }

        // Resources.Register: the hierarchy becomes a dormant asset.
        internal static void MakeAsset(GameObject root)
        {
            foreach (var t in root.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.asset = true;
                t.gameObject.pending = false;
                foreach (var c in t.gameObject.components.ToArray()) TurnOff(c);
            }
        }

        // ---- messages on (de)activation ----

        // Brings a component in line with its object's state: Awake once, when its object is first
        // active in the scene; OnEnable / OnDisable as it starts or stops running; coroutines stop
        // when its object is no longer active.
        internal static void Refresh(Component c)
        {
            var go = c.gameObject;
            if (c.destroyed || !go.InScene || go.pending || go.dying) return;
            if (!c.awoken)
            {
                if (!go.activeInHierarchy) return;
                c.awoken = true;
                Messages.Call(c, Messages.Awake);
                if (c.destroyed || go.dying) return;
            }
            bool active = go.activeInHierarchy;
            var b = c as Behaviour;
            bool run = active && (b == null || b.isEnabled);
            if (run && !c.enabledCalled)
            {
                c.enabledCalled = true;
                Messages.Call(c, Messages.OnEnable);
            }
            else if (!run && c.enabledCalled)
            {
                c.enabledCalled = false;
                Messages.Call(c, Messages.OnDisable);
            }
            if (!active && c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Refresh(c);
            foreach (var child in go.transform.children.ToArray()) RefreshTree(child.gameObject);
        }

        static void TurnOff(Component c)
        {
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                Messages.Call(c, Messages.OnDisable);
            }
            if (c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
        }

        // ---- destroying ----

        internal static void QueueDestroy(Object obj, float t)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (t > 0f) timedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
            else destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            var go = obj as GameObject;
            var c = obj as Component;
            if (go != null)
            {
                if (!go.dying) DestroyObject(go);
            }
            else if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (c != null)
            {
                TurnOff(c);
                if (c.awoken) Messages.Call(c, Messages.OnDestroy);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // OnDisable for the whole tree, then OnDestroy, then it is gone.
        static void DestroyObject(GameObject root)
        {
            var tree = new List<GameObject>();
            foreach (var t in root.GetComponentsInChildren<Transform>(true)) tree.Add(t.gameObject);
            foreach (var go in tree) go.dying = true;
            foreach (var go in tree)
                foreach (var c in go.components.ToArray()) TurnOff(c);
            foreach (var go in tree)
                foreach (var c in go.components.ToArray())
                    if (c.awoken && !c.destroyed) Messages.Call(c, Messages.OnDestroy);
            root.transform.Attach(null);
            foreach (var go in tree)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
        }

        static void DestroyDue()
        {
            var due = timedDestroys.FindAll(p => Time.now + 1e-6 >= p.Value);
            timedDestroys.RemoveAll(p => Time.now + 1e-6 >= p.Value);
            foreach (var p in due) destroyQueue.Add(p.Key);
            for (int i = 0; i < destroyQueue.Count; i++) DestroyNow(destroyQueue[i]);
            destroyQueue.Clear();
        }

        // A scene load: every scene object not under DontDestroyOnLoad goes.
        internal static void DestroyScene(bool all)
        {
            foreach (var go in objects.ToArray())
                if (go.InScene && !go.dying && go.transform.parent == null && (all || !go.dontDestroyOnLoad)) DestroyNow(go);
        }

        static void Cleanup()
        {
            objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(co => co.done);
        }

        // ---- the loop ----

        static void RunStart(Component c)
        {
            c.started = true;
            var routine = Messages.Call(c, Messages.Start) as IEnumerator;
            if (routine != null && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine(routine);
        }

        public static void Step()
        {
            InFrame = true;
            try
            {
                Time.NextFrame();
                Guard(Input.NewFrame);
                for (int i = 0; i < components.Count; i++)
                {
                    var c = components[i];
                    if (c.enabledCalled && !c.started) RunStart(c);
                }
                Guard(() => Physics2D.Step(Time.deltaTime));
                int count = components.Count;
                for (int i = 0; i < count; i++)
                {
                    var c = components[i];
                    // One turned on during this pass (by another's Update) starts next frame, as in Unity,
                    // so no Update of its object runs before all of its Starts.
                    if (!c.enabledCalled || !c.started) continue;
                    Messages.Call(c, Messages.Update);
                }
                count = coroutines.Count;
                for (int i = 0; i < count; i++)
                {
                    var co = coroutines[i];
                    if (!co.done && co.Ready() && !co.done) co.Advance();
                }
                count = components.Count;
                for (int i = 0; i < count; i++)
                {
                    var c = components[i];
                    if (c.enabledCalled && c.started) Messages.Call(c, Messages.LateUpdate);
                }
                Guard(Renderer.UpdateVisibility);
                DestroyDue();
            }
            finally
            {
                InFrame = false;
            }
            SceneManager.LoadPending(true);
            Cleanup();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.frameStep - 1e-3);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Quit()
        {
            if (quitSent) return;
            quitSent = true;
            foreach (var c in components.ToArray())
                if (!c.destroyed && c.awoken && c.gameObject.InScene) Messages.Call(c, Messages.OnApplicationQuit);
        }

        public static void Reset()
        {
            DestroyScene(true);
            destroyQueue.Clear();
            timedDestroys.Clear();
            pending.Clear();
            buildDepth = 0;
            InFrame = false;
            Cleanup();
            coroutines.Clear();
            SceneManager.Reset();
            Time.Reset();
            errors.Clear();
            Application.isQuitRequested = false;
            quitSent = false;
        }
    }
}
