/// <summary>
/// Camera shake kinds; Bump is 5, Crash is 6, None is 0.
/// </summary>
public enum CameraShakeType
{
	None,
	Bump = 5,
	Crash = 6
}
