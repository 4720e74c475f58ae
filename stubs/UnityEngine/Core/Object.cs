// Stand-in for Unity (UnityEngine): Object — identity, Unity's null rules, Instantiate, Destroy, FindObjectsOfType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal readonly int instanceId = ++lastId;
        internal bool destroyed;
        string objName = "";

        public Object() => Loop.objects.Add(this);

        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => instanceId;
        public override string ToString() => $"{name} ({GetType().FullName})";

        /// <summary>
        /// A null original gets to Loop.Clone and fails on original.GetType() with a
        /// NullReferenceException in this stub, while Unity throws an ArgumentException saying the
        /// object to instantiate is null.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Loop.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Loop.Clone(original, parent, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Loop.Clone(original, null, (position, rotation));
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Loop.Clone(original, parent, (position, rotation));

        /// <summary>Destroys the object after the current frame's LateUpdate (or after t seconds of game time).</summary>
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Loop.destroys.Add((obj, Time.timeD + t));
        public static void DestroyImmediate(Object obj) => Loop.DestroyNow(obj);

        /// <summary>A GameObject (or component's GameObject) that is a root is kept when another scene is loaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
                return;
            if (go.transform.parent != null)
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else
                go.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>Components on active GameObjects of the loaded scenes (no prefabs or inactive objects); other types from all live objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            if (typeof(Component).IsAssignableFrom(typeof(T)))
            {
                foreach (var go in Loop.gameObjects.ToArray())
                    if (!go.destroyed && go.Running)
                        foreach (var c in go.components)
                            if (c is T t)
                                found.Add(t);
            }
            else
                foreach (var o in Loop.AllObjects(typeof(T)))
                    if (!(o is GameObject g && !g.Running))
                        found.Add((T)o);
            return found.ToArray();
        }
    }
}
