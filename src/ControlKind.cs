/// <summary>
/// The widget an option attribute asks the settings screen to build.
/// </summary>
public enum ControlKind
{
    Toggle2,
    Slider2,
    Choice
}
