namespace Pelnevia.Downhill.TerrainSystem.Data
{
	/// <summary>
	/// What a ground brush does to the ground weights under it. PaintGround(Rect, GroundPaintAction)
	/// leaves the ground as it is, so no action is named.
	/// </summary>
	public enum GroundPaintAction
	{
	}
}
