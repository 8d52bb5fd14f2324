// The lighting services namespace. TargetEnabler imports it; no lighting service type is used by
// the game's code, so the namespace is only declared here.
namespace Pelnevia.CoreServices.Lighting
{
}
