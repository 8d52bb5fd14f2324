// The terrain foliage namespace. SceneLoader imports it; no foliage type is used by the game's
// code, so the namespace is only declared here.
namespace Pelnevia.Downhill.TerrainSystem.Runtime.Foliage
{
}
