// Stand-in for the Unity engine: UnityEvent and UnityAction; listeners set on a prefab follow its clones.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();
        /// <summary>
        /// Clears every listener, since this stub keeps a single list; Unity's RemoveAllListeners
        /// removes only the listeners added at runtime and keeps the persistent ones.
        /// </summary>
        public void RemoveAllListeners() { listeners.Clear(); }
        /// <summary>
        /// Counts all listeners, AddListener ones included; in Unity it counts only the persistent
        /// listeners.
        /// </summary>
        public int GetPersistentEventCount() { return listeners.Count; }

        /// <summary>A copy whose listeners on objects of a cloned hierarchy point at the clones.</summary>
        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var d in listeners)
                copy.listeners.Add(d.Target == null ? d : Delegate.CreateDelegate(d.GetType(), Remap(d.Target, map), d.Method));
            return copy;
        }

        /// <summary>The clone of a listener's target; a lambda's captured objects are remapped too.</summary>
        static object Remap(object target, Dictionary<object, object> map)
        {
            if (map.TryGetValue(target, out var t)) return t;
            if (!target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false)) return target;
            var closure = Activator.CreateInstance(target.GetType());
            foreach (var f in target.GetType().GetFields())
                f.SetValue(closure, f.GetValue(target) is object v && !f.FieldType.IsValueType ? Remap(v, map) : f.GetValue(target));
            return closure;
        }
        protected void Call(params object[] args)
        {
            foreach (var d in listeners.ToList())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException ex) { Engine.Exception(ex.InnerException); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void Invoke() { Call(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void Invoke(T0 arg) { Call(arg); }
    }
}
