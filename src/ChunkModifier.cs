/*
 * Delegate type that turns chunk ground data, given a min and max, into new ground data.
 */
using Pelnevia.Downhill.TerrainSystem.Data;

public delegate ChunkGroundData ChunkModifier(ChunkGroundData groundData, float min, float max);
