// The interactions namespace. TargetEnabler imports it; no type of the game's code that is
// missing belongs here, so the namespace is only declared.
namespace Pelnevia.Interactions
{
}
