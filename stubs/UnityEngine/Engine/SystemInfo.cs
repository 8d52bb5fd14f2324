// Stand-in for UnityEngine (engine): SystemInfo. Facts of the machine this runs on, read from the
// .NET runtime; there is no graphics device, so the graphics values name the stand-in.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string graphicsDeviceName => "Null Device (stand-in)";

        public static string graphicsDeviceVersion => "NULL 1.0";

        public static int graphicsMemorySize => 0;

        public static string processorType =>
            RuntimeInformation.ProcessArchitecture + " (" + Environment.ProcessorCount + " logical processors)";

        /// <summary>Physical memory in megabytes, as the runtime reports it.</summary>
        public static int systemMemorySize =>
            (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024L * 1024L));
    }
}
