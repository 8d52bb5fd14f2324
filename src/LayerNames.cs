/*
 * Collision layer names paired with their numeric indices, which LayerMask.NameToLayer resolves
 * once when the class is first initialized.
 */
using UnityEngine;

/// <summary>
/// Holds the layer masks and layer names used for collisions in the game.
/// </summary>
public static class LayerNames
{
    // names
    public static string BikeLayerName = "Bike";
    /// <summary>
    /// Names are writable, but changing one later does not update its already computed layer index.
    /// </summary>
    public static string GroundLayerName = "Ground";
    public static string ObstacleLayerName = "Obstacle";
    public static string WaterLayerName = "Water";
    public static string EnvironmentOtherLayerName = "EnvironmentOther";
    public static string TrackRegionLayerName = "TrackRegion";
    public static string TrackRegionCheckerLayerName = "TrackRegionChecker";
    public static string CameraModifierLayerName = "CameraModifier";
    public static string PostProcessingLayerName = "PostProcessing";

    // layers
    public static int BikeLayer = LayerMask.NameToLayer(BikeLayerName);
    /// <summary>
    /// Static initializers run in textual order, so the name fields above must stay before these
    /// lookups; a name missing from the project's layer settings yields -1.
    /// </summary>
    public static int GroundLayer = LayerMask.NameToLayer(GroundLayerName);
    public static int ObstacleLayer = LayerMask.NameToLayer(ObstacleLayerName);
    public static int WaterLayer = LayerMask.NameToLayer(WaterLayerName);
    public static int EnvironmentOtherLayer = LayerMask.NameToLayer(EnvironmentOtherLayerName);
    public static int TrackRegionLayer = LayerMask.NameToLayer(TrackRegionLayerName);
    public static int TrackRegionCheckerLayer = LayerMask.NameToLayer(TrackRegionCheckerLayerName);
    public static int CameraModifierLayer = LayerMask.NameToLayer(CameraModifierLayerName);
    public static int PostProcessingLayer = LayerMask.NameToLayer(PostProcessingLayerName);
}
