/*
 * Makes an object solid for the player. Its layer becomes ground or obstacle from
 * m_isPartOfGround, and its collider is kept non-trigger. On contact, the last impact goes to the
 * player's VehicleHealth.
 */
using UnityEngine;

using Pelnevia.Downhill.Config;

/// <summary>
/// Base class for any component on a track that the player can drive/collide on/with.
/// </summary>
public class GroundPiece : PlayerTriggerBase
{
    [SerializeField]
    private bool m_isPartOfGround = true;

    protected override Color GetGizmoColor()
    {
        return Color.red;
    }

    protected override string GetIconName()
    {
        return "kill.png";
    }

    protected override void Initialize()
    {
        gameObject.layer = m_isPartOfGround
            ? LayerNames.GroundLayer
            : LayerNames.ObstacleLayer;
        // The object is marked static only when the active config turns geometry instancing off.
        gameObject.isStatic = !GameConfig.ActiveConfig.useGeometryInstancing;
        m_resetTimeout = 0.01f;
    }

    protected override void ResetState()
    {
        if (m_collider == null)
        {
            Logger.Log(this, LogLevel.Warning, "Collider not found!");
        }

        if (m_collider != null)
        {
            m_collider.isTrigger = false;
        }
        m_whenNotInControl = true;
        m_whenCrashed = false;
    }
    
    public override void OnPlayerEnter(int index, bool isFirstEnter)
    {
        // Expects the controller state of the player with this index to be a VehicleHealth.
        var state = PlayerManager.GetPlayerById(index).Controller.State as VehicleHealth;
        state.OnCollisionImpact(lastImpact);
    }
}
