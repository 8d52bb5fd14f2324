using System.Text;
using UnityEngine;

/// <summary>
/// A text description of the machine for feedback reports: the short form names platform,
/// processor, memory and graphics device; the full form adds graphics version and memory, the
/// screen resolution and the game version.
/// </summary>
public static class SystemInfoProvider
{
    public static string GetSystemInfo(bool full)
    {
        var builder = new StringBuilder();
        builder.Append("Platform: ").Append(Application.platform.ToString()).Append('\n');
        builder.Append("Processor: ").Append(SystemInfo.processorType).Append('\n');
        builder.Append("Memory: ").Append(SystemInfo.systemMemorySize).Append(" MB\n");
        builder.Append("Graphics: ").Append(SystemInfo.graphicsDeviceName).Append('\n');
        if (full)
        {
            builder.Append("Graphics version: ").Append(SystemInfo.graphicsDeviceVersion).Append('\n');
            builder.Append("Graphics memory: ").Append(SystemInfo.graphicsMemorySize).Append(" MB\n");
            builder.Append("Resolution: ").Append(Screen.currentResolution.ToString()).Append('\n');
            builder.Append("Version: ").Append(BuildInfo.GetVersion()).Append('\n');
        }
        return builder.ToString();
    }
}
