/*
 * Forwards Show and Hide, with their completion callbacks, unchanged to the animator held in
 * m_screenAnimations.
 */
using Pelnevia.Downhill.UI.Screens;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class SimpleSubScreen : GameMenuSubScreen
{
    public override void Show(System.Action onComplete)
    {
        m_screenAnimations.Show(onComplete);
    }

    public override void Hide(System.Action onComplete)
    {
        m_screenAnimations.Hide(onComplete);
    }

    void ForceDeactivate()
    {
        gameObject.SetActive(false);
    }

}
