using UnityEngine;

/// <summary>
/// Sits on the vehicle's collision rigidbody (tagged "Player") and lets track pieces that it hits
/// reach the vehicle: its rider state, its motion and its controller.
/// </summary>
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// Rider state (in control, crashed).
	/// </summary>
	public PlayerState State { get; private set; }

	/// <summary>
	/// Motion of the vehicle.
	/// </summary>
	public IVehicleKinematics Kinematics { get; private set; }

	/// <summary>
	/// The vehicle's controller; its Priority is the player index.
	/// </summary>
	public IVehicleController Vehicle { get; private set; }

	public void Initialize(IVehicleController vehicle)
	{
		Vehicle = vehicle;
		State = vehicle as PlayerState;
		Kinematics = vehicle as IVehicleKinematics;
	}
}
