// The interactions namespace. TargetEnabler imports it and uses no type from it, so it holds none.
namespace Pelnevia.Interactions
{
}
