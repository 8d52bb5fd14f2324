// Stand-in for UnityEngine.Profiling: Profiler. Samples are counted (BeginSample/EndSample keep a
// stack of open sample names); the memory figures are the .NET runtime's.
using System;
using System.Collections.Generic;

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        private static readonly Stack<string> s_samples = new Stack<string>();

        static Profiler()
        {
            EngineLoop.OnReset += s_samples.Clear;
        }

        /// <summary>Names of the samples begun and not yet ended, innermost first (stand-in only).</summary>
        public static string[] openSamples => s_samples.ToArray();

        public static void BeginSample(string name)
        {
            s_samples.Push(name);
        }

        public static void BeginSample(string name, Object targetObject)
        {
            s_samples.Push(name);
        }

        public static void EndSample()
        {
            if (s_samples.Count > 0)
            {
                s_samples.Pop();
            }
        }

        public static long GetTotalAllocatedMemoryLong()
        {
            return GC.GetTotalMemory(false);
        }

        public static long GetTotalReservedMemoryLong()
        {
            return GC.GetGCMemoryInfo().HeapSizeBytes;
        }
    }
}
