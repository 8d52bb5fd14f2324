// Stand-in only (engine core): EngineLoop, the frame loop that Unity's player runs. The host (and the
// tests) call Frame() / Frames(n); Reset() starts over. Order within a frame:
//   FrameStarted; pending loads complete (AsyncOperation, scene loads); Start of new components;
//   fixed steps (each: FixedUpdate, FixedStepped, WaitForFixedUpdate coroutines) while fixed time lags
//   game time; BeforeUpdate; Update; coroutines (null, WaitForSeconds, AsyncOperation, ...);
//   LateUpdate; AfterLateUpdate; WaitForEndOfFrame coroutines; the Destroy queue.
// Awake and OnEnable run when a component is added to an active object or its object becomes active.
using System;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>The length of every frame in unscaled seconds.</summary>
        public const float FrameTime = 1f / 60f;

        /// <summary>Start of a frame, before loads, Start, FixedUpdate and Update (input edges are computed here).</summary>
        public static event Action FrameStarted;

        /// <summary>After each fixed step's FixedUpdate calls (physics integration hooks here).</summary>
        public static event Action FixedStepped;

        /// <summary>After the fixed steps, just before Update.</summary>
        public static event Action BeforeUpdate;

        /// <summary>After LateUpdate (tweens advance here).</summary>
        public static event Action AfterLateUpdate;

        /// <summary>Raised by Reset so that the stand-ins clear their static state.</summary>
        public static event Action OnReset;

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            Raise(FrameStarted);
            Coroutines.CompletePendingOperations();
            Lifecycle.RunStarts();
            while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-6)
            {
                Time.s_fixedTime += Time.fixedDeltaTime;
                Time.s_inFixedStep = true;
                try
                {
                    Lifecycle.RunFixedUpdate();
                    Raise(FixedStepped);
                    Coroutines.ResumeFixed();
                }
                finally
                {
                    Time.s_inFixedStep = false;
                }
            }
            Raise(BeforeUpdate);
            Lifecycle.RunUpdate();
            Coroutines.ResumeUpdate();
            Lifecycle.RunLateUpdate();
            Raise(AfterLateUpdate);
            Coroutines.ResumeEndOfFrame();
            Lifecycle.ProcessDestroyQueue();
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        /// <summary>Destroys every object (with OnDisable/OnDestroy), forgets loaded assets, scenes, coroutines
        /// and PlayerPrefs values in memory, resets time and the quit flag, then raises OnReset.</summary>
        public static void Reset()
        {
            Lifecycle.Clear();
            Coroutines.Clear();
            Resources.ClearCache();
            SceneManagement.SceneManager.Reset();
            PlayerPrefs.ClearCache();
            Application.Reset();
            Time.Reset();
            Raise(OnReset);
        }

        private static void Raise(Action action)
        {
            if (action == null)
            {
                return;
            }
            foreach (Action handler in action.GetInvocationList())
            {
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
