// Stands in for the Unity engine: UnityEngine.SceneManagement.SceneManager. There are no scene files:
// the host registers one builder that makes a scene's objects from its name.
// Loading: every scene object not under DontDestroyOnLoad is destroyed (OnDisable, OnDestroy), the
// active scene takes the new name, and the builder runs inside an Engine.Build, so the new objects get
// Awake and OnEnable when it returns. A name the builder does not know gives an empty scene.
// LoadScene loads at the end of the current frame, or at once when called between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Action<string> builder;
        static Scene active = new Scene("");
        static string queued;
        static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        static bool loading;

        public static void RegisterBuilder(Action<string> build) { builder = build; }

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName)
        {
            queued = sceneName;
            if (!Engine.InFrame) LoadPending(false);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var operation = new AsyncOperation(sceneName);
            operations.Add(operation);
            return operation;
        }

        // Called by the engine at the end of each frame (atFrameEnd), and by LoadScene between frames.
        internal static void LoadPending(bool atFrameEnd)
        {
            if (loading) return;
            loading = true;
            try
            {
                LoadQueued();
                if (!atFrameEnd) return;
                var ready = operations.Find(o => o.allowSceneActivation);
                if (ready == null) return;
                operations.Remove(ready);
                Load(ready.sceneName);
                LoadQueued();
            }
            finally
            {
                loading = false;
            }
        }

        static void LoadQueued()
        {
            while (queued != null)
            {
                string name = queued;
                queued = null;
                Load(name);
            }
        }

        static void Load(string name)
        {
            Engine.DestroyScene(false);
            active = new Scene(name);
            try
            {
                Engine.Build(() => { if (builder != null) builder(name); });
            }
            catch (Exception e)
            {
                Engine.Report(e);
            }
        }

        internal static void Reset()
        {
            active = new Scene("");
            queued = null;
            operations.Clear();
            loading = false;
        }
    }
}
