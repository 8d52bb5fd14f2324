/// <summary>
/// Something the camera can frame. A destroyed shot is dropped by the camera.
/// </summary>
public interface ICameraShot
{
	bool IsDestroyed { get; }
}
