/// <summary>
/// Base of the settings screen's entries: each shows the value of one option through its getter,
/// writes changes back through its setter, and can be stepped by pad input while focused.
/// </summary>
public abstract class SettingsEntry : SelectableButton
{
    public override void OnSelect()
    {
        ApplySprite(true);
    }

    public override void OnDeselect()
    {
        ApplySprite(false);
    }

    public override void OnHighlight()
    {
        ApplySprite(true);
    }

    /// <summary>
    /// Reads the option again and shows it.
    /// </summary>
    public abstract void Refresh();

    /// <summary>
    /// Steps the option to its next value (pad right).
    /// </summary>
    public abstract void Increase();

    /// <summary>
    /// Steps the option to its previous value (pad left).
    /// </summary>
    public abstract void Decrease();
}
