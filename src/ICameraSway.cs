/// <summary>
/// The menu camera rig's animations (ScreenManager2.Menu).
/// </summary>
public interface ICameraSway
{
	void SwayHorizontal(int direction, bool animate);

	void PlayDepthSway();

	void PlayQuickSway();

	void PlaySlowSway();

	void PlayFullSway();

	void PlayRecenter();

	void PlayHeightSettle();
}
