using UnityEngine;

/// <summary>
/// Builds, shows and hides one player's vehicle and its ragdoll. State is the vehicle's main
/// component, ActiveRoot the vehicle root, InactiveRoot the ragdoll root, Stamina the rider's stamina.
/// </summary>
public interface ISpawnSource
{
	IVehicleComponent State { get; }

	Transform ActiveRoot { get; }

	Transform InactiveRoot { get; }

	StaminaInfo Stamina { get; }

	/// <summary>
	/// Builds the vehicle when the profile changed, the ragdoll once when withEffects is set, and
	/// resets the controller.
	/// </summary>
	void Apply(bool withEffects, PlayerProfile profile, bool isLocked);

	void Activate();

	void Deactivate();
}
