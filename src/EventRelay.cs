/*
 * Forwards each player entry to a serialized list of receiver components. It calls OnTriggered
 * with the last impact on every entry that is an EventResponder. A reset calls Reset on the same
 * responders.
 */
using System.Collections.Generic;
using UnityEngine;

using Pelnevia.Downhill.Config;

/// <summary>
/// Base class for any event/trigger component on a track.
/// </summary>
public class EventRelay : PlayerTriggerBase
{
    [HideInInspector]
    [SerializeField]
    private List<Component> m_eventReceiver;
  
    protected override Color GetGizmoColor()
    {
        return Color.yellow;
    }

    protected override string GetIconName()
    {
        return "event.png";
    }

    protected override void ResetState()
    {
        if (m_collider == null)
        {
            Logger.Log(this, LogLevel.Warning, "Collider not found!");
        }

        var collideable = GetComponents<GroundPiece>();
        // With a GroundPiece on the same object, the collider's isTrigger value is left untouched
        // instead of being forced to a trigger.
        if (collideable.Length == 0 && m_collider != null)
        {
            // keep existing collider when it is of type 'GroundPiece'
            m_collider.isTrigger = true;
        }

        m_whenNotInControl = true;
        m_whenCrashed = true;

        // The as cast yields null for entries that are not EventResponder, including null entries,
        // so those are skipped.
        for (int i = 0; i < this.m_eventReceiver.Count; i++)
        {
            var resettable = this.m_eventReceiver[i] as EventResponder;
            if (resettable != null)
            {
                resettable.Reset();
            }
        } // for
    }

    public override void OnPlayerEnter(int index, bool isFirstEnter)
    {
        for (int i = 0; i < m_eventReceiver.Count; i++)
        {
            var enterable = m_eventReceiver[i] as EventResponder;
            if (enterable != null)
            {
                enterable.OnTriggered(lastImpact);
            }
        } // for
    }
}
