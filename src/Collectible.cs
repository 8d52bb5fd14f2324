using UnityEngine;

using Pelnevia.Downhill.Config;

/// <summary>
/// Base class for any collectible on a track.
/// Can be combined with a 'GroundPiece' object.
/// </summary>
public class Collectible : PlayerTriggerBase
{
    private bool m_collected;
    
    protected override Color GetGizmoColor()
    {
        return Color.blue;
    }

    protected override string GetIconName()
    {
        return "collectible.png";
    }

    protected override void ResetState()
    {
        if (m_collider == null)
        {
            Logger.Log(this, LogLevel.Warning, "Collider not found!");
        }

        // A GroundPiece on the same object keeps the collider solid, so the trigger flag is set
        // only when none is present.
        var collideable = GetComponents<GroundPiece>();
        if (collideable.Length == 0 && m_collider != null)
        {
            // keep existing collider when it is of type 'GroundPiece'
            m_collider.isTrigger = true;
        }

        // The collectible only reacts while the player is in control and not crashed.
        m_whenNotInControl = false;
        m_whenCrashed = false;

        m_collected = false;
    }

    public override void OnPlayerEnter(int index, bool isFirstEnter)
    {
        // Only the first entry after a reset counts as a collection.
        if (!m_collected)
        {
            m_collected = true;
            Logger.Log("Collected 'TrackCollectible' of type [not implemented].", LogLevel.Warning, this);
        }
    }
}
