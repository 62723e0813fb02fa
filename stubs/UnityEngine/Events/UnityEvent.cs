// Stand-in for the Unity engine: UnityEvent and UnityAction, with runtime listeners and the persistent ones that a
// prefab description lists (m_Calls: a method of a component on an object of the prefab).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A listener set in a scene or prefab: the method "Component.Method" of a component on the target, called
    /// with no argument or with the event's own.</summary>
    [Serializable]
    public class PersistentCall
    {
        public GameObject target;
        public string method;

        internal void Invoke(object[] args)
        {
            if (target == null) return;
            int dot = method.LastIndexOf('.');
            var component = target.GetComponent(Builder.FindType(method.Substring(0, dot)));
            var info = component.GetType().GetMethod(method.Substring(dot + 1), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
            info.Invoke(component, info.GetParameters().Length == 0 ? null : args);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal readonly List<Delegate> m_Listeners = new List<Delegate>();
        [SerializeField] internal List<PersistentCall> m_Calls = new List<PersistentCall>();

        protected void AddDelegate(Delegate d) { if (d != null) m_Listeners.Add(d); }

        protected void RemoveDelegate(Delegate d)
        {
            int i = m_Listeners.LastIndexOf(d);
            if (i >= 0) m_Listeners.RemoveAt(i);
        }

        public void RemoveAllListeners() => m_Listeners.Clear();

        protected void InvokeAll(params object[] args)
        {
            foreach (var call in m_Calls.ToArray())
            {
                try { call.Invoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Engine.ReportException(e.InnerException ?? e); }
            }
            foreach (var d in m_Listeners.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Engine.ReportException(e.InnerException ?? e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddDelegate(call);
        public void RemoveListener(UnityAction call) => RemoveDelegate(call);
        public void Invoke() => InvokeAll();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddDelegate(call);
        public void RemoveListener(UnityAction<T0> call) => RemoveDelegate(call);
        public void Invoke(T0 arg0) => InvokeAll(arg0);
    }
}
