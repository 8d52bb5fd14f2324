/// <summary>
/// A player: slot index, profile vehicle and the spawn source that builds and shows it.
/// </summary>
public interface IRagdoll
{
	int SlotIndex { get; }

	ISpawnSource Controller { get; }

	/// <summary>
	/// The profile's vehicle id, also stored with each submitted score.
	/// </summary>
	int ActiveVehicle { get; }

	bool IsActive { get; set; }

	/// <summary>
	/// Creates the input handler and builds the vehicle.
	/// </summary>
	void Initialize();

	void Apply(bool withEffects);

	void Deactivate();

	void SetPlayerActive(bool active);

	/// <summary>
	/// Rebuilds the vehicle if the profile changed and resets it.
	/// </summary>
	void ResetPlayer();

	/// <summary>
	/// Builds the profile's vehicle if it changed and shows it.
	/// </summary>
	void LoadNewVehicle();

	/// <summary>
	/// Ends the run of the vehicle's controller.
	/// </summary>
	void FinishPlayer();
}
