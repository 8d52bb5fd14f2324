// Stand-in for UnityEngine.Profiling: Profiler. src only imports the namespace and takes no samples, so the class
// has no members here.
namespace UnityEngine.Profiling
{
    public static class Profiler
    {
    }
}
