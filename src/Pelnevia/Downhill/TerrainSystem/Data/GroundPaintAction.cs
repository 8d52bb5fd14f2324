namespace Pelnevia.Downhill.TerrainSystem.Data
{
	/// <summary>
	/// What a ground brush does to the ground weights under it.
	/// </summary>
	public enum GroundPaintAction
	{
		Paint,
		Erase,
		Smooth
	}
}
