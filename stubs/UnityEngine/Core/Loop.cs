// Stand-in for Unity (UnityEngine): the player loop — script messages in Unity's order, coroutines, Invoke, Instantiate, deferred destroys, scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The script messages of one type, found once by reflection (public or not; the most derived declaration wins).</summary>
    internal sealed class Messages
    {
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        internal MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit, OnMouseEnter, OnMouseExit;
        internal int Order;
        internal Type[] Required;

        internal static Messages Of(Type t)
        {
            if (!cache.TryGetValue(t, out var m))
                cache[t] = m = new Messages
                {
                    Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), Start = Find(t, "Start"), Update = Find(t, "Update"),
                    LateUpdate = Find(t, "LateUpdate"), FixedUpdate = Find(t, "FixedUpdate"), OnDisable = Find(t, "OnDisable"),
                    OnDestroy = Find(t, "OnDestroy"), OnApplicationQuit = Find(t, "OnApplicationQuit"),
                    OnMouseEnter = Find(t, "OnMouseEnter"), OnMouseExit = Find(t, "OnMouseExit"),
                    Order = t.GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0,
                    Required = t.GetCustomAttributes<RequireComponent>(true).SelectMany(r => new[] { r.m_Type0, r.m_Type1 }).Where(r => r != null).ToArray(),
                };
            return m;
        }

        static MethodInfo Find(Type t, string name)
        {
            for (; t != typeof(Object); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                    return m;
            }
            return null;
        }
    }

    internal static class Loop
    {
        internal static readonly HashSet<Object> objects = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour target, MethodInfo method, double due)> invokes = new List<(MonoBehaviour, MethodInfo, double)>();
        internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static readonly List<(Scene scene, AsyncOperation op)> sceneLoads = new List<(Scene, AsyncOperation)>();
        internal static readonly Dictionary<string, (Scene scene, Action build)> scenes = new Dictionary<string, (Scene, Action)>();
        internal static Scene activeScene;
        internal static bool quitRequested, quitDone;
        static readonly List<Behaviour> updates = new List<Behaviour>(), lateUpdates = new List<Behaviour>(), fixedUpdates = new List<Behaviour>();
        static List<Behaviour> starts = new List<Behaviour>();
        static List<Component> pending = new List<Component>();
        static int suspended;
        static bool endOfFrame, sweep;

        /// <summary>Calls a script message; what it throws is logged, as Unity does, and the frame goes on.</summary>
        internal static object Call(Object target, MethodInfo method)
        {
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        internal static IEnumerable<Object> AllObjects(Type type) => objects.Where(type.IsInstanceOfType).OrderBy(o => o.instanceId).ToList();

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
            if (c is Behaviour b)
            {
                var m = b.M;
                if (m.Update != null)
                    Insert(updates, b);
                if (m.LateUpdate != null)
                    Insert(lateUpdates, b);
                if (m.FixedUpdate != null)
                    Insert(fixedUpdates, b);
            }
            Refresh(c);
        }

        static void Insert(List<Behaviour> list, Behaviour b)
        {
            int i = list.Count;
            while (i > 0 && list[i - 1].M.Order > b.M.Order)
                i--;
            list.Insert(i, b);
        }

        /// <summary>Brings a component in line with its GameObject: Awake once the object first runs, then OnEnable /
        /// OnDisable whenever "running and enabled" changes; coroutines stop when the object stops running.
        /// While a scene or a clone is being built, this waits until the whole build is done.</summary>
        internal static void Refresh(Component c)
        {
            if (suspended > 0)
            {
                pending.Add(c);
                return;
            }
            if (c.destroyed)
                return;
            if (!c.awoken && c.gameObject.Running)
            {
                c.awoken = true;
                if (c is Behaviour)
                    Call(c, c.M.Awake);
            }
            if (!(c is Behaviour b) || b.destroyed)
                return;
            bool running = b.gameObject.Running, live = running && b.on;
            if (live != b.live)
            {
                b.live = live;
                if (live && !b.started)
                    starts.Add(b);
                Call(b, live ? b.M.OnEnable : b.M.OnDisable);
            }
            if (!running && b is MonoBehaviour mb)
                mb.StopAllCoroutines();
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                Refresh(c);
            foreach (var t in go.transform.children.ToArray())
                RefreshTree(t.gameObject);
        }

        /// <summary>Runs build with messages held back, then gives Awake/OnEnable to what it made, lowest execution order first.</summary>
        internal static void Build(Action build)
        {
            suspended++;
            try
            {
                build();
            }
            finally
            {
                suspended--;
            }
            while (suspended == 0 && pending.Count > 0)
            {
                var list = pending;
                pending = new List<Component>();
                foreach (var c in list.OrderBy(c => c.M.Order))
                    Refresh(c);
            }
        }

        /// <summary>Awake and OnEnable of a ScriptableObject.</summary>
        internal static void Awaken(ScriptableObject so)
        {
            var m = Messages.Of(so.GetType());
            Call(so, m.Awake);
            Call(so, m.OnEnable);
        }

        /// <summary>Instantiate: a GameObject (or a component's) is copied with its children and components, the copies'
        /// serialized fields pointing into the copy where the original's pointed into the original.</summary>
        internal static Object Clone(Object original, Transform parent, (Vector3 position, Quaternion rotation)? place)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Ser.New(original.GetType());
                map[original] = copy;
                Ser.CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so)
                    Awaken(so);
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).gameObject;
            Build(() =>
            {
                var pairs = new List<(Component from, Component to)>();
                var root = CloneTree(source, map, pairs);
                foreach (var (from, to) in pairs)
                    Ser.CopyFields(from, to, map);
                root.name = source.name + "(Clone)";
                if (parent != null)
                    root.transform.SetParent(parent, false);
                if (place != null)
                {
                    root.transform.position = place.Value.position;
                    root.transform.rotation = place.Value.rotation;
                }
            });
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name) { active = source.active, layer = source.layer, tag = source.tag };
            map[source] = go;
            Transform from = source.transform, to = go.transform;
            if (from is RectTransform fr)
            {
                var tr = to.BecomeRect();
                (tr.anchored, tr.size, tr.pivotV, tr.min, tr.max, tr.z) = (fr.anchored, fr.size, fr.pivotV, fr.min, fr.max, fr.z);
                to = tr;
            }
            (to.localPos, to.localRot, to.localScl) = (from.localPos, from.localRot, from.localScl);
            map[from] = to;
            foreach (var c in source.components.Skip(1))
            {
                var copy = (Component)Ser.New(c.GetType());
                if (c is Behaviour b)
                    ((Behaviour)copy).on = b.on;
                map[c] = copy;
                pairs.Add((c, copy));
                Attach(go, copy);
            }
            foreach (var child in from.children)
            {
                var ct = CloneTree(child.gameObject, map, pairs).transform;
                ct.parentT = to;
                to.children.Add(ct);
            }
            return go;
        }

        /// <summary>Destroys now: OnDisable where running, then OnDestroy where awoken; a GameObject takes its children along.</summary>
        internal static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            if (o is GameObject go)
            {
                go.dying = true;
                RefreshTree(go);
                DestroyTree(go);
                go.transform.parentT?.children.Remove(go.transform);
                sweep = true;
            }
            else if (o is Component c)
            {
                // Destroying a Transform returns here without a word in this stub, while Unity
                // refuses it too but logs an error telling the caller to destroy the GameObject
                // instead.
                if (c is Transform)
                    return;
                if (c is Behaviour b && b.live)
                {
                    b.live = false;
                    Call(b, b.M.OnDisable);
                }
                (c as MonoBehaviour)?.StopAllCoroutines();
                if (c.awoken && c is Behaviour)
                    Call(c, c.M.OnDestroy);
                c.gameObject?.components.Remove(c);
                Gone(c);
                sweep = true;
            }
            else
            {
                if (o is ScriptableObject)
                {
                    Call(o, Messages.Of(o.GetType()).OnDisable);
                    Call(o, Messages.Of(o.GetType()).OnDestroy);
                }
                Gone(o);
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c.awoken && c is Behaviour)
                    Call(c, c.M.OnDestroy);
            foreach (var c in go.components)
                Gone(c);
            foreach (var t in go.transform.children.ToArray())
                DestroyTree(t.gameObject);
            Gone(go);
        }

        static void Gone(Object o)
        {
            o.destroyed = true;
            objects.Remove(o);
        }

        /// <summary>One frame, in Unity's order.</summary>
        internal static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            StandIn.RaiseEarlyUpdate();
            LoadScenes();
            RunStarts();
            while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD)
            {
                Time.fixedTimeD += Time.fixedDeltaTime;
                Time.inFixed = true;
                Run(fixedUpdates, m => m.FixedUpdate);
                if (Physics2D.autoSimulation)
                    Physics2D.Step(Time.fixedDeltaTime);
                Time.inFixed = false;
            }
            Run(updates, m => m.Update);
            RunInvokes();
            RunCoroutines();
            Run(lateUpdates, m => m.LateUpdate);
            RunDestroys();
            endOfFrame = true;
            RunCoroutines();
            endOfFrame = false;
            if (quitRequested && !quitDone)
                Quit();
        }

        static void RunStarts()
        {
            while (starts.Count > 0)
            {
                var list = starts;
                starts = new List<Behaviour>();
                foreach (var b in list.OrderBy(b => b.M.Order))
                    if (b.live && !b.started)
                    {
                        b.started = true;
                        if (Call(b, b.M.Start) is IEnumerator routine)
                            ((MonoBehaviour)b).StartCoroutine(routine);
                    }
            }
        }

        static void Run(List<Behaviour> list, Func<Messages, MethodInfo> message)
        {
            foreach (var b in list.ToArray())
                if (b.live && b.started)
                    Call(b, message(b.M));
        }

        static void RunInvokes()
        {
            if (invokes.Count == 0)
                return;
            var due = invokes.Where(i => i.due <= Time.timeD).OrderBy(i => i.due).ToList();
            invokes.RemoveAll(i => i.due <= Time.timeD);
            foreach (var (target, method, _) in due)
                if (!target.destroyed)
                    Call(target, method);
        }

        /// <summary>Moves a coroutine on to its next yield; a yielded IEnumerator runs nested, its parent going on when it ends.</summary>
        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done)
                    return;
                if (!more)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = top.Current;
                c.frame = Time.frameCount;
                c.yieldedAtEnd = endOfFrame;
                if (c.wait is WaitForSeconds w)
                    c.until = Time.timeD + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            if (c.wait is WaitForEndOfFrame)
                return endOfFrame && !(c.yieldedAtEnd && c.frame == Time.frameCount);
            if (endOfFrame || c.frame == Time.frameCount)
                return false;
            // Any yielded value not matched here resumes in the next frame's pass after Update.
            // Unity resumes a WaitForFixedUpdate after the next fixed step instead, which this
            // stub does not do.
            return c.wait switch
            {
                WaitForSeconds _ => Time.timeD >= c.until,
                Coroutine other => other.done,
                AsyncOperation op => op.isDone,
                _ => true,
            };
        }

        static void RunCoroutines()
        {
            int n = coroutines.Count;
            for (int i = 0; i < n; i++)
                if (!coroutines[i].done && Ready(coroutines[i]))
                    Step(coroutines[i]);
            coroutines.RemoveAll(c => c.done);
        }

        static void RunDestroys()
        {
            if (destroys.Count > 0)
            {
                var due = destroys.Where(d => d.due <= Time.timeD).ToList();
                destroys.RemoveAll(d => d.due <= Time.timeD);
                foreach (var (obj, _) in due)
                    if (obj is not null)
                        DestroyNow(obj);
            }
            if (!sweep)
                return;
            sweep = false;
            gameObjects.RemoveAll(g => g.destroyed);
            foreach (var list in new[] { updates, lateUpdates, fixedUpdates })
                list.RemoveAll(b => b.destroyed);
        }

        /// <summary>Scene loads asked for since the last frame: the old scene's objects go (not those kept by
        /// DontDestroyOnLoad), then the host's builder makes the new ones. An async load waits for allowSceneActivation.</summary>
        static void LoadScenes()
        {
            while (sceneLoads.Count > 0)
            {
                var (scene, op) = sceneLoads[0];
                if (op != null)
                {
                    // Progress jumps straight to 0.9 on the first frame the load is seen in this
                    // stub, while Unity's progress rises step by step as the scene loads.
                    op.progress = 0.9f;
                    if (!op.allowSceneActivation)
                        return;
                }
                sceneLoads.RemoveAt(0);
                // As Unity unloads a scene: every object is disabled (OnDisable) before any is destroyed (OnDestroy).
                var roots = gameObjects.Where(go => !go.destroyed && go.transform.parent == null && !go.asset && !go.keep).ToArray();
                foreach (var go in roots)
                {
                    go.dying = true;
                    RefreshTree(go);
                }
                foreach (var go in roots)
                    DestroyNow(go);
                activeScene = scene;
                Build(scenes[scene.name].build);
                if (op != null)
                {
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
        }

        /// <summary>Application.Quit: OnApplicationQuit to running scripts, the quitting event, then every scene object is destroyed.</summary>
        static void Quit()
        {
            quitDone = true;
            var roots = gameObjects.Where(g => !g.destroyed && !g.asset && g.transform.parent == null).ToList();
            foreach (var go in roots.Where(g => g.activeSelf))
                foreach (var b in go.GetComponentsInChildren<Behaviour>())
                    Call(b, b.M.OnApplicationQuit);
            Application.RaiseQuitting();
            foreach (var go in roots)
                DestroyNow(go);
        }

        /// <summary>Destroys everything and forgets all state, for a clean start.</summary>
        internal static void Reset()
        {
            foreach (var go in gameObjects.ToArray())
                if (go.transform.parent == null)
                    DestroyNow(go);
            foreach (var o in objects.ToList())
                DestroyNow(o);
            objects.Clear();
            gameObjects.Clear();
            foreach (var list in new[] { updates, lateUpdates, fixedUpdates, starts })
                list.Clear();
            pending.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            sceneLoads.Clear();
            scenes.Clear();
            activeScene = default;
            quitRequested = quitDone = false;
            Time.Reset();
        }
    }
}
