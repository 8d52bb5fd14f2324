// Stand-in for UnityEngine (engine core): Coroutine and the yield instructions (WaitForSeconds on
// scaled time, WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate,
// CustomYieldInstruction), AsyncOperation and ResourceRequest. A coroutine runs to its first yield
// when started; the frame loop resumes it: `yield return null` / WaitForSeconds / AsyncOperation /
// any other object after Update, WaitForFixedUpdate after a fixed step, WaitForEndOfFrame at the end
// of the frame. A yielded IEnumerator (and a CustomYieldInstruction) runs nested; a yielded Coroutine
// is waited for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal int m_waitFrame;
        internal double m_waitUntil;
        internal int m_waitSerial;
        internal bool m_done;
        internal List<Coroutine> m_waiters;

        internal Coroutine()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>A yield instruction that keeps the coroutine waiting, one frame at a time, while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private double m_waitUntil = -1;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (m_waitUntil < 0)
                {
                    m_waitUntil = Time.s_unscaledTime + waitTime;
                }
                bool wait = Time.s_unscaledTime < m_waitUntil;
                if (!wait)
                {
                    m_waitUntil = -1;
                }
                return wait;
            }
        }

        public override void Reset()
        {
            m_waitUntil = -1;
        }
    }

    /// <summary>A load that completes on a later frame (scene loads, LoadAsync). While allowSceneActivation
    /// is false it does not complete.</summary>
    public class AsyncOperation : YieldInstruction
    {
        private bool m_isDone;
        private Action<AsyncOperation> m_completed;
        internal int m_startFrame;
        internal Action m_onComplete;

        internal AsyncOperation()
        {
            m_startFrame = Time.frameCount;
            allowSceneActivation = true;
        }

        public bool isDone
        {
            get { return m_isDone; }
        }

        public bool allowSceneActivation { get; set; }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_isDone)
                {
                    value(this);
                }
                else
                {
                    m_completed += value;
                }
            }
            remove { m_completed -= value; }
        }

        internal void Queue()
        {
            Coroutines.s_pendingOperations.Add(this);
        }

        /// <summary>Completes the operation if it was started on an earlier frame and may activate.</summary>
        internal bool TryComplete()
        {
            if (m_isDone)
            {
                return true;
            }
            // Here a load takes no time: it completes on the first later frame on which activation
            // is allowed, while in Unity it completes only when the loading work is done.
            if (Time.frameCount <= m_startFrame)
            {
                return false;
            }
            if (!allowSceneActivation)
            {
                return false;
            }
            Complete();
            return true;
        }

        internal void Complete()
        {
            if (m_isDone)
            {
                return;
            }
            m_isDone = true;
            if (m_onComplete != null)
            {
                m_onComplete();
            }
            Action<AsyncOperation> handler = m_completed;
            m_completed = null;
            if (handler != null)
            {
                handler(this);
            }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;

        internal ResourceRequest()
        {
        }

        public Object asset
        {
            get { return m_asset; }
        }
    }

    /// <summary>The coroutine scheduler driven by EngineLoop.</summary>
    internal static class Coroutines
    {
        private enum Phase { Update, Fixed, EndOfFrame }

        private static readonly List<Coroutine> s_running = new List<Coroutine>();
        internal static readonly List<AsyncOperation> s_pendingOperations = new List<AsyncOperation>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy || owner.m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_owner = owner;
            co.m_root = routine;
            co.m_methodName = methodName;
            co.m_stack.Push(routine);
            owner.m_coroutines.Add(co);
            s_running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            Finish(co);
        }

        private static void Finish(Coroutine co)
        {
            if (co.m_done)
            {
                return;
            }
            co.m_done = true;
            co.m_stack.Clear();
            s_running.Remove(co);
            co.m_owner.m_coroutines.Remove(co);
            if (co.m_waiters != null)
            {
                foreach (Coroutine waiter in co.m_waiters.ToArray())
                {
                    if (!waiter.m_done && ReferenceEquals(waiter.m_wait, co))
                    {
                        Step(waiter);
                    }
                }
                co.m_waiters = null;
            }
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        private static void Step(Coroutine co)
        {
            co.m_wait = null;
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_owner);
                    Finish(co);
                    return;
                }
                if (co.m_done)
                {
                    return;
                }
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.m_stack.Push(nested);
                    continue;
                }
                SetWait(co, y);
                return;
            }
        }

        private static void SetWait(Coroutine co, object y)
        {
            co.m_wait = y;
            co.m_waitFrame = Time.frameCount;
            co.m_waitSerial++;
            if (y is WaitForSeconds wfs)
            {
                co.m_waitUntil = Time.s_time + wfs.m_Seconds;
            }
            else if (y is Coroutine other)
            {
                if (other.m_done)
                {
                    co.m_wait = null;
                }
                else
                {
                    if (other.m_waiters == null)
                    {
                        other.m_waiters = new List<Coroutine>();
                    }
                    other.m_waiters.Add(co);
                }
            }
        }

        private static bool Ready(Coroutine co, Phase phase)
        {
            object w = co.m_wait;
            switch (phase)
            {
                case Phase.Fixed:
                    return w is WaitForFixedUpdate;
                case Phase.EndOfFrame:
                    return w is WaitForEndOfFrame;
            }
            if (w is WaitForFixedUpdate || w is WaitForEndOfFrame || Time.frameCount <= co.m_waitFrame)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.s_time >= co.m_waitUntil - 1e-9;
            }
            if (w is AsyncOperation op)
            {
                return op.isDone;
            }
            if (w is Coroutine other)
            {
                return other.m_done;
            }
            return true;
        }

        private static void Resume(Phase phase)
        {
            List<KeyValuePair<Coroutine, int>> ready = new List<KeyValuePair<Coroutine, int>>();
            foreach (Coroutine co in s_running)
            {
                if (!co.m_done && Ready(co, phase))
                {
                    ready.Add(new KeyValuePair<Coroutine, int>(co, co.m_waitSerial));
                }
            }
            foreach (KeyValuePair<Coroutine, int> entry in ready)
            {
                if (!entry.Key.m_done && entry.Key.m_waitSerial == entry.Value)
                {
                    Step(entry.Key);
                }
            }
        }

        internal static void ResumeUpdate() { Resume(Phase.Update); }
        internal static void ResumeFixed() { Resume(Phase.Fixed); }
        internal static void ResumeEndOfFrame() { Resume(Phase.EndOfFrame); }

        internal static void CompletePendingOperations()
        {
            foreach (AsyncOperation op in s_pendingOperations.ToArray())
            {
                if (op.TryComplete())
                {
                    s_pendingOperations.Remove(op);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                co.m_done = true;
                co.m_owner.m_coroutines.Clear();
            }
            s_running.Clear();
            s_pendingOperations.Clear();
        }
    }
}
