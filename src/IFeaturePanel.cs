/// <summary>
/// A sub-panel that a screen instantiates and drives with its own show and hide. Show and Hide
/// return the duration of their transition in seconds.
/// </summary>
public interface IFeaturePanel
{
    void Initialize();

    float Show();

    float Hide();
}
