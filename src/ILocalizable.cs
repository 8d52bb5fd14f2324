/// <summary>
/// A UI element whose text comes from a localization key.
/// </summary>
public interface ILocalizable
{
}
