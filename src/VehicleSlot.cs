/// <summary>
/// Holds one player slot: a slot index and profile tied to an ISpawnSource, with calls forwarded to
/// that source. Apply passes along the profile and the slot's IsLocked flag. Initialize calls
/// NotifySelected before Apply, and LoadNewVehicle calls Apply before Activate, so the vehicle is
/// built before it is shown.
/// </summary>
public class VehicleSlot : IRagdoll
{
    // Constructors
    public VehicleSlot(int slotIndex, PlayerProfile playerProfile, ISpawnSource controller)
    {
        m_slotIndex = slotIndex;
        m_profile = playerProfile;
        this.Controller = controller;
        IsLocked = false;
    }

    // properties
    public int SlotIndex => m_slotIndex;
    public ISpawnSource Controller { get; set; }
    public int ActiveVehicle => m_profile.Customization.ActiveVehicle;
    public bool IsLocked { get; set; }
    public bool IsActive { get; set; }


    // methods
    public void Apply(bool withEffects) => Controller.Apply(withEffects, m_profile, IsLocked);
    /// <summary>
    /// Calls InputManager.GetHandler with this slot's index and discards the result.
    /// </summary>
    public void NotifySelected() => InputManager.GetHandler(m_slotIndex);
    public void Activate() => Controller.Activate();
    public void Deactivate() => Controller.Deactivate();

    public void Initialize()
    {
        NotifySelected();
        Apply(true);
    }

    public void SetPlayerActive(bool active)
    {
        if (active)
        {
            Activate();
        }
        else
        {
            Deactivate();
        }
    }

    public void ResetPlayer() => Apply(true);

    public void LoadNewVehicle()
    {
        Apply(true);
        Activate();
    }

    /// <summary>
    /// State is cast with "as", so a state that is not an IVehicleController gives null and the
    /// call throws a NullReferenceException.
    /// </summary>
    public void FinishPlayer() => (Controller.State as IVehicleController).Deactivate();


    // members
    private PlayerProfile m_profile;
    private int m_slotIndex;
}
