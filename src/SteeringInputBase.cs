/// <summary>
/// One input device of a player (gamepad, keyboard or mouse), read through Rewired. Steering and
/// Throttle lie in [-1, 1]; IsActive tells whether the player is using the device right now.
/// </summary>
public interface SteeringInputBase
{
}
