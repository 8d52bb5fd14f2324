using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the routes of the selected mountain as buttons and keeps the chosen index.
/// </summary>
public class RouteListScreen : Pelnevia.Downhill.UI.Screens.GameMenuSubScreen
{
    [SerializeField] List<GameObject> m_buttons;
    int selectedRouteIndex = 0;
    int buttonsWithListener = 0;
    FadeGroup fadeGroup;

    private void Awake()
    {
        fadeGroup = GetComponent<FadeGroup>();
    }

    public override void Hide(System.Action onComplete)
    {
        // onComplete runs right away, so callers do not wait for the fade out.
        gameObject.SetActive(false);
        onComplete.Invoke();
        fadeGroup.FadeOut();
    }

    public override void Show(System.Action onComplete)
    {
        RefreshTitle();

        gameObject.SetActive(true);
        PopulateRouteButtons();
        // Index 0 is the default, and a route chosen on a mountain with more routes falls back to
        // it, as its button has just been hidden.
        if (selectedRouteIndex >= MountainManager.SelectedTrackRouteCount)
        {
            selectedRouteIndex = 0;
        }
        m_buttons[selectedRouteIndex].GetComponentInChildren<Button>().Select();
        onComplete.Invoke();
        fadeGroup.FadeIn();
    }

    public void DeactivateMenu()
    {
        gameObject.SetActive(false);
    }

    public void PopulateRouteButtons()
    {
        // Every button is hidden first so routes left over from a mountain with more routes do not
        // stay visible.
        for(int i = 0; i < m_buttons.Count; i++)
        {
            m_buttons[i].gameObject.SetActive(false);
        }

        // There must be at least as many buttons as the selected mountain has routes, or the
        // indexing throws.
        for(int i = 0; i < MountainManager.SelectedTrackRouteCount; i++)
        {
            InteractiveUiElement element = m_buttons[i].GetComponentInChildren<Button>(true).GetComponent<InteractiveUiElement>();
            element.SetLocaKey(MountainManager.GetSelectedMountain().GetTrackRoute(i).NameLocakey);
            m_buttons[i].gameObject.SetActive(true);

            // A copy per iteration, so each listener keeps its own index instead of the shared
            // loop variable.
            int temp = i;
            // A button gets its listener on the first populate that shows it, so they do not
            // pile up.
            if (i >= buttonsWithListener)
            {
                element.AddSelectListener(() => {
                    SetRoute(temp);
                });
                buttonsWithListener = i + 1;
            }
        }
    }

    public override void RefreshTitle()
    {
        base.RefreshTitle();
        // The subheader shows the selected mountain's name under the screen's title.
        m_gameMenuAnimations.SetSubheader(LocalizationManager.Localize(MountainManager.GetSelectedMountain().mountainInfo.m_mountainNameLocaKey));
    }

    public void SetRoute(int routeIndex)
    {
        selectedRouteIndex = routeIndex;
        MountainManager.SelectTrackRoute(selectedRouteIndex);
    }

    public void StartRoute()
    {
        // The stored index is applied again so starting with no fresh selection still uses the
        // last route.
        MountainManager.SelectTrackRoute(selectedRouteIndex);
        GetComponentInParent<Pelnevia.Downhill.UI.Screens.GameMenuScreen>().OnNext();
    }
}
