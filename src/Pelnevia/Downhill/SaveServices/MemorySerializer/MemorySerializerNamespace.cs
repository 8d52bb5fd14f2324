// PrefabPoolManager imports this namespace and uses no type from it, so it holds none.
namespace Pelnevia.Downhill.SaveServices.MemorySerializer
{
}
