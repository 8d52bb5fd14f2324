/*
 * Trigger volume that calls Kill on the VehicleHealth state of the player entering it, found by
 * the index passed in.
 */
using UnityEngine;

public class KillZone : PlayerTriggerBase
{
    protected override Color GetGizmoColor()
    {
        return Color.red;
    }

    protected override string GetIconName()
    {
        return "kill.png";
    }

    protected override void ResetState()
    {
        m_collider.isTrigger = true;
    }

    public override void OnPlayerEnter(int index, bool isFirstEnter)
    {
        var state = PlayerManager.GetPlayerById(index).Controller.State as VehicleHealth;
        state.Kill();
    }
}
