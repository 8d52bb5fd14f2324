// Stand-in for UnityEngine (engine core): MonoBehaviour. Its messages (Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, ...) are found by reflection, private ones
// included, and called by the frame loop (EngineLoop / Lifecycle). Coroutines run on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_onEnableCalled;
        internal bool m_started;
        internal bool m_startQueued;
        internal bool m_registered;
        internal Action m_update;
        internal Action m_lateUpdate;
        internal Action m_fixedUpdate;
        internal bool m_delegatesBound;
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>Starts the coroutine method of that name (0 or 1 parameter); StopCoroutine(name) stops it.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Messages.Find(GetType(), methodName, value == null ? -1 : 1);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, this);
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in m_coroutines.ToArray())
            {
                if (ReferenceEquals(co.m_root, routine))
                {
                    Coroutines.Stop(co);
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_owner == this)
            {
                Coroutines.Stop(routine);
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in m_coroutines.ToArray())
            {
                if (co.m_methodName == methodName)
                {
                    Coroutines.Stop(co);
                }
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_coroutines.ToArray())
            {
                Coroutines.Stop(co);
            }
        }
    }
}
