/// <summary>
/// Sends an impact to the camera rig's tilt and one player's rumble when intensity exceeds 0.15 and
/// duration 0.05; Receiver must be set before then.
/// </summary>
public class ImpactRelay
{
	public ImpactRelay(IVehicleKinematics vehicle, int playerIndex)
	{
		this.vehicle = vehicle;
		this.playerIndex = playerIndex;
	}

	private IVehicleKinematics vehicle;

	private PlayerInputBehaviour receiver;

	private int playerIndex;

	public PlayerInputBehaviour Receiver
	{
		set
		{
			this.receiver = value;
		}
	}

	public void Relay(float intensity, float duration)
	{
		if (intensity > 0.15f && duration > 0.05f)
		{
			ScreenManager2.CameraRig.SetTilt(intensity, duration);
			// Rumble lasts at least 0.1 even when the tilt is shorter.
			this.receiver.RumbleDevice(this.playerIndex, intensity, UnityEngine.Mathf.Max(0.1f, duration));
		}
	}
}
