/*
 * Runs a blocking end-of-demo overlay. Start makes it transparent and ignores input. Begin
 * schedules the background fade-in after m_showDelay and the button group fade-in after 1.25 times
 * that delay. Showing the background turns input on, raises the Shown event and selects the
 * default button. The restart button fades the group out and then raises the restart event. The
 * link button opens a landing page tagged with the desktop platform and quits.
 */
using System;
using System.Collections;
using Rewired;
using Pelnevia.Downhill.UI.Screens;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DemoEndOverlay : MonoBehaviour, IRaceState
{
    #region Variables

    [SerializeField]
    private Image m_background;
    [SerializeField]
    private CanvasGroup m_group;
    [SerializeField]
    private GameObject m_defaultSelection;

    [Range(0, 3)]
    [SerializeField]
    private int m_priority = 3;

    [SerializeField]
    private float m_showDelay = 2.0f;
    [SerializeField]
    private float m_fadeInDuration = 2.0f;



    private bool _isVisible = false;

    #endregion

    #region Properties

    public bool IsBlocking
    {
        get { return true; }
    }

    public bool IsVisible
    {
        get { return _isVisible; }
        private set { _isVisible = value; }
    }

    public int Priority
    {
        get { return m_priority; }
    }

    #endregion

    #region Methods

    public void End() { }
    public void Begin()
    {
        IsVisible = true;
        GameTime.Delay(ShowBackground, m_showDelay);
        // With the default 2 s delay the background starts at 2 s and the group starts at 2.5 s.
        GameTime.Delay(ShowGroup, m_showDelay * (1.25f));
    }

    public void OnRestartDemo()
    {
        TweenFactory.Animate(1, 0, .25f, SetGroupAlpha, EaseCurves.Smooth);
        // The 0.27 s wait is just longer than the 0.25 s fade, so the restart event fires once the
        // group is fully transparent.
        GameTime.Delay(() => EventBus.Trigger(GameEvent.RestartDemo), .27f);
    }

    public void OnKSLink()
    {
        AnalyticsManager.TrackEvent("Kickstarter Link");
        string os = null;
        // Only the three desktop player platforms set os; any other platform, the editor included,
        // opens the page without query parameters.
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsPlayer: os = "win"; break;
            case RuntimePlatform.OSXPlayer: os = "mac"; break;
            case RuntimePlatform.LinuxPlayer: os = "linux"; break;
        }
        if (os != null)
        {
            Application.OpenURL("http://studio.example/oneminutedemo_landingpage?platform=" + os + "&button=overscreen");
        }
        else
        {
            Application.OpenURL("http://studio.example/oneminutedemo_landingpage");
        }

        // The application quits right after the page is opened, even without a platform tag.
        Application.Quit();
    }

    /// <summary>
    /// The overlay stays invisible and lets clicks pass through until ShowBackground or ShowGroup
    /// turns input back on.
    /// </summary>
    void Start()
    {
        var c = m_background.color;
        c.a = 0;
        m_background.color = c;
        m_group.alpha = 0;
        m_group.interactable = false;
        m_group.blocksRaycasts = false;
    }

    void SetBackGroundAlpha(float f)
    {
        var c = m_background.color;
        c.a = f;
        m_background.color = c;
    }
    void SetGroupAlpha(float f)
    {
        m_group.alpha = f;
    }

    protected void StartSelectDefault()
    {
        StartCoroutine(SelectDefaultDelayed());
    }

    private void ShowBackground()
    {
        // Input is turned on here, while the group is still transparent, so the default button can
        // be selected before the group fades in.
        m_group.interactable = true;
        m_group.blocksRaycasts = true;
        // The input handlers switch to menu mode, whose submit presses the selected button.
        EventBus.Trigger(ArrowEventKind.Shown);
        StartSelectDefault();
        TweenFactory.Animate(0, 1, m_fadeInDuration, SetBackGroundAlpha, EaseCurves.Smooth);
    }

    private void ShowGroup()
    {
        m_group.interactable = true;
        m_group.blocksRaycasts = true;
        TweenFactory.Animate(0, 1, m_fadeInDuration, SetGroupAlpha, EaseCurves.Smooth);
    }

    #endregion

    #region IEnumerator

    IEnumerator SelectDefaultDelayed()
    {
        // The selection is cleared first because EventSystem ignores a call that selects the
        // object already selected, so the default button would otherwise get no fresh select.
        EventSystem.current.SetSelectedGameObject(null);
        yield return null;

        yield return null;

        EventSystem.current.SetSelectedGameObject(m_defaultSelection);
    }

    #endregion
}
