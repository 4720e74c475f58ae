// Stand-in for Unity (UnityEngine): Component, Behaviour, MonoBehaviour — scripts on GameObjects, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken;
        Messages messages;
        internal Messages M => messages ??= Messages.Of(GetType());

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive) => gameObject.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObject.GetComponentsInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool on = true, live, started;

        /// <summary>Setting it calls OnEnable / OnDisable when that changes whether the script runs.</summary>
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                on = value;
                Loop.Refresh(this);
            }
        }

        /// <summary>True between OnEnable and OnDisable.</summary>
        public bool isActiveAndEnabled => live;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>Runs the routine to its first yield now; it goes on after Update each frame while its GameObject stays active.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.Running)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(routine);
            routines.RemoveAll(r => r.done);
            routines.Add(c);
            Loop.coroutines.Add(c);
            Loop.Step(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public void StopAllCoroutines()
        {
            foreach (var c in routines)
                c.done = true;
            routines.Clear();
        }

        /// <summary>Calls the named method (any visibility, no parameters) after time seconds of game time.</summary>
        public void Invoke(string methodName, float time)
        {
            MethodInfo method = null;
            for (var t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (method == null)
                Debug.LogError($"Trying to Invoke method: {GetType().Name}.{methodName} couldn't be called.");
            else
                Loop.invokes.Add((this, method, Time.timeD + time));
        }
    }
}
