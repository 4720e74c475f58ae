// Stand-in for Unity (UnityEngine): StandIn — the host's handle on the engine: scenes, assets, frames, log, reset.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What Unity's player does around the scripts, driven by the host: it registers the scenes (each a builder that makes
    /// the scene's objects in code) and the assets, then calls RunFrame once per frame.
    /// Build prefabs under NewPrefab roots (parent a child first, then add its components): they never run, survive scene
    /// loads, and Instantiate copies them into the scene.
    /// </summary>
    public static class StandIn
    {
        public readonly struct LogEntry
        {
            public readonly LogType Type;
            public readonly string Message;
            public LogEntry(LogType type, string message) { Type = type; Message = message; }
            public override string ToString() => $"[{Type}] {Message}";
        }

        /// <summary>Every Debug.Log* line so far, oldest first.</summary>
        public static readonly List<LogEntry> Log = new List<LogEntry>();

        /// <summary>Also write each log line to Console.Error.</summary>
        public static bool EchoLog;

        /// <summary>Raised at the start of each frame, after Time has moved on and before any script runs (input is applied here).</summary>
        public static event Action EarlyUpdate;

        /// <summary>Application.Quit was called (the quit itself — OnApplicationQuit, quitting, destroys — ran at the end of that frame).</summary>
        public static bool QuitRequested => Loop.quitRequested;

        public static void SetPersistentDataPath(string path)
        {
            Application.persistentPath = path;
            PlayerPrefs.values = null;
        }

        public static void SetVersion(string version) => Application.versionText = version;

        /// <summary>build makes the scene's objects; their Awake/OnEnable come after it returns, lowest execution order first.</summary>
        public static void RegisterScene(string name, int buildIndex, Action build) =>
            Loop.scenes[name] = (new Scene { name = name, buildIndex = buildIndex }, build);

        /// <summary>An asset that Resources.Load finds by path (e.g. "Folder/Name"); a GameObject becomes a prefab.</summary>
        public static void AddResource(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                go.asset = true;
                Loop.RefreshTree(go);
            }
            Resources.assets.Add((path.Trim('/'), asset));
        }

        /// <summary>What the animator's clip for this trigger or state does to the scene, run when it is set or played.</summary>
        public static void OnAnimator(Animator animator, string triggerOrState, Action effect) =>
            animator.clipEffects[Animator.StringToHash(triggerOrState)] = effect;

        /// <summary>A new prefab root: its scripts never run; Instantiate makes running copies.</summary>
        public static GameObject NewPrefab(string name) => new GameObject(name) { asset = true };

        /// <summary>One frame: EarlyUpdate, pending scene loads, Start, FixedUpdate steps, Update, Invoke calls, coroutines,
        /// LateUpdate, deferred destroys, end-of-frame coroutines, and the quit if asked for.</summary>
        public static void RunFrame(float deltaTime) => Loop.RunFrame(deltaTime);

        /// <summary>The GameObjects of the loaded scenes (and those kept by DontDestroyOnLoad), active or not.</summary>
        public static IReadOnlyList<GameObject> AllGameObjects => Loop.gameObjects.Where(g => !g.destroyed && !g.asset && !IsPrefabPart(g)).ToList();

        static bool IsPrefabPart(GameObject g) => g.transform.root.gameObject.asset;

        /// <summary>Destroys every object and forgets scenes, resources, cached preferences, input, time, log and the quit flag.</summary>
        public static void Reset()
        {
            Loop.Reset();
            StandInInput.Reset();
            Resources.assets.Clear();
            PlayerPrefs.values = null;
            Log.Clear();
        }

        internal static void RaiseEarlyUpdate() => EarlyUpdate?.Invoke();
    }
}
