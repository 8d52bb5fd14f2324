public partial class WindowBase
{
    /// <summary>
    /// Resets the window to closed: hidden and not interactable.
    /// </summary>
    protected void InitializeWindow()
    {
        IsOpen = false;
        SetVisible(false);
    }

    protected void OpenWindow()
    {
        IsOpen = true;
        SetVisible(true);
    }

    private void SetVisible(bool visible)
    {
        if (m_windowGroup == null)
        {
            return;
        }
        m_windowGroup.alpha = visible ? 1f : 0f;
        m_windowGroup.interactable = visible;
        m_windowGroup.blocksRaycasts = visible;
    }
}
