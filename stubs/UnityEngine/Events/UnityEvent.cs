// Stand-in for UnityEngine.Events (engine core): UnityAction (0..2 arguments) and UnityEvent
// (0..1 argument). Runtime listeners are added with AddListener; persistent (inspector) calls are the
// serialized list m_PersistentCalls, which an asset may fill:
//   "m_PersistentCalls": [{"m_Target": {"ref": "Child:SomeType"}, "m_MethodName": "DoIt"}]
// A persistent call passes the event's arguments when the method takes them, otherwise its own
// argument (m_BoolArgument, m_IntArgument, m_FloatArgument, m_StringArgument, m_ObjectArgument) to a
// one-parameter method, or nothing to a parameterless one. Invoke calls the persistent calls first.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public bool m_BoolArgument;
        public int m_IntArgument;
        public float m_FloatArgument;
        public string m_StringArgument;
        public Object m_ObjectArgument;

        internal void Invoke(object[] eventArgs)
        {
            if (m_Target == null || string.IsNullOrEmpty(m_MethodName))
            {
                return;
            }
            MethodInfo chosen = null;
            object[] args = null;
            // Unity picks the method from the call's saved argument mode; this stub searches
            // public instance methods instead: one whose parameters fit the event's arguments wins
            // at once, otherwise the first, in reflection order, of a parameterless method or a
            // one-parameter method taking bool, int, float, string, an Object type or another
            // reference type (given null); other value types are skipped.
            foreach (MethodInfo m in m_Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name != m_MethodName || m.IsGenericMethodDefinition)
                {
                    continue;
                }
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == eventArgs.Length && ps.Length > 0 && Fits(ps, eventArgs))
                {
                    chosen = m;
                    args = eventArgs;
                    break;
                }
                if (ps.Length == 1 && chosen == null)
                {
                    object arg = Argument(ps[0].ParameterType);
                    if (arg != null || !ps[0].ParameterType.IsValueType)
                    {
                        chosen = m;
                        args = new object[] { arg };
                    }
                }
                else if (ps.Length == 0 && chosen == null)
                {
                    chosen = m;
                    args = null;
                }
            }
            if (chosen == null)
            {
                Debug.LogError("Persistent call target method " + m_MethodName + " not found on " + m_Target);
                return;
            }
            try
            {
                chosen.Invoke(m_Target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, m_Target);
            }
        }

        private static bool Fits(ParameterInfo[] ps, object[] values)
        {
            for (int i = 0; i < ps.Length; i++)
            {
                if (values[i] != null && !ps[i].ParameterType.IsInstanceOfType(values[i]))
                {
                    return false;
                }
            }
            return true;
        }

        private object Argument(Type t)
        {
            if (t == typeof(bool)) return m_BoolArgument;
            if (t == typeof(int)) return m_IntArgument;
            if (t == typeof(float)) return m_FloatArgument;
            if (t == typeof(string)) return m_StringArgument;
            if (typeof(Object).IsAssignableFrom(t)) return m_ObjectArgument;
            return null;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] private readonly List<Delegate> m_Listeners = new List<Delegate>();

        public int GetPersistentEventCount()
        {
            return m_PersistentCalls == null ? 0 : m_PersistentCalls.Count;
        }

        protected void AddDelegate(Delegate d)
        {
            if (d != null)
            {
                m_Listeners.Add(d);
            }
        }

        protected Delegate[] Prepare(object[] args)
        {
            if (m_PersistentCalls != null)
            {
                foreach (PersistentCall call in m_PersistentCalls.ToArray())
                {
                    call.Invoke(args);
                }
            }
            return m_Listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        /// <summary>
        /// Only AddListener exists, so runtime listeners cannot be removed, unlike Unity, which has
        /// RemoveListener and RemoveAllListeners.
        /// </summary>
        public void AddListener(UnityAction call) { AddDelegate(call); }

        public void Invoke()
        {
            foreach (Delegate d in Prepare(new object[0]))
            {
                ((UnityAction)d)();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Prepare(new object[] { arg0 }))
            {
                ((UnityAction<T0>)d)(arg0);
            }
        }
    }
}
