// Stand-in for Unity (UnityEngine.Events): UnityEvent and UnityAction — runtime listeners called in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        /// <summary>
        /// Holds only listeners added with AddListener; the persistent listeners set in the
        /// Inspector, which Unity's UnityEvent also invokes, don't exist in this stub.
        /// </summary>
        List<Delegate> calls;
        List<Delegate> Calls => calls ??= new List<Delegate>();

        protected void AddCall(Delegate call) => Calls.Add(call);
        protected void RemoveCall(Delegate call) => Calls.RemoveAll(c => c.Equals(call));
        public void RemoveAllListeners() => Calls.Clear();

        /// <summary>Runs each listener added so far; one that throws is logged and the rest still run.</summary>
        protected void Run<TCall>(Action<TCall> invoke) where TCall : Delegate
        {
            foreach (TCall call in Calls.ToArray())
            {
                try { invoke(call); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);
        public void RemoveListener(UnityAction call) => RemoveCall(call);
        public void Invoke() => Run<UnityAction>(c => c());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveCall(call);
        public void Invoke(T0 arg0) => Run<UnityAction<T0>>(c => c(arg0));
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => AddCall(call);
        public void RemoveListener(UnityAction<T0, T1> call) => RemoveCall(call);
        public void Invoke(T0 arg0, T1 arg1) => Run<UnityAction<T0, T1>>(c => c(arg0, arg1));
    }
}
