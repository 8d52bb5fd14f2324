/// <summary>
/// The menu camera rig (ScreenManager2.Menu).
/// </summary>
public interface ICameraSway
{
}
