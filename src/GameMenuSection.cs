/*
 * Base for a menu section that owns an ordered list of subscreens and shows one at a time. Only
 * subscreens flagged globally enabled take part, and that filtered list is built on first access
 * and kept. Show and Hide open or close the subscreen at CurrentIndex, guarded by IsActive.
 * NavigateNext and NavigatePrevious hide the current subscreen and, in its completion callback,
 * step the index and show the neighbour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelnevia.Downhill.UI.Screens;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Google2u;

public abstract class GameMenuSection : MonoBehaviour
{
    [SerializeField] private Sprite m_navigationIcon;

    [FormerlySerializedAs("m_enabled")]
    [FormerlySerializedAs("m_includeInBuild")]
    [SerializeField] private bool m_globalEnabled = false;
    [SerializeField] private bool m_hasDarkBackground = false;

    [SerializeField] private List<GameMenuSubScreen> m_subScreens = new List<GameMenuSubScreen>();

    public Sprite NavigationIcon => m_navigationIcon;

    public bool IsActive;

    protected bool isTransitioning;

    public bool GlobalEnabled => m_globalEnabled;
    
    public bool HasDarkBackground => m_hasDarkBackground;
    
    /// <summary>
    /// List of the SubScreens that are globalEnabled for use
    /// </summary>

    private List<GameMenuSubScreen> m_activeSubscreens;
    
    public List<GameMenuSubScreen> EnabledSubScreens
    {
        get
        {
            // Built once on first read; later changes to m_subScreens or to their enabled flags
            // are not picked up.
            if (m_activeSubscreens == null)
            {
                m_activeSubscreens = m_subScreens.Where(e => e.IsGlobalEnabled).ToList();

                // An empty result is only logged; Show, Hide and CurrentSubScreen index into this
                // list, so they need at least one entry.
                if (m_activeSubscreens.Count == 0)
                {
                    Logger.LogError("GameMenuSubMenu without global enabled subscreens!", this);
                }
            }
            return m_activeSubscreens;
        }
    }

    /// <summary>
    /// index of the current subscreen
    /// </summary>
    public int CurrentIndex;
    
    /// <summary>
    /// whether the current subscreen is the last subscreen
    /// </summary>
    public bool IsLastSubScreen
    {
        get
        {
            // With three enabled subscreens, CurrentIndex 2 gives true and 0 or 1 give false.
            if (CurrentIndex == EnabledSubScreens.Count - 1)
            {
                return true;
            }

            return false;
        }
    }

    public GameMenuSubScreen CurrentSubScreen => EnabledSubScreens[CurrentIndex];

    public virtual void Show(Action playingComplete)
    {
        // Calling Show again while active does not reopen the subscreen but still invokes the
        // callback.
        if (!IsActive)
        {
            IsActive = true;
            
            gameObject.SetActive(true);
            
            EnabledSubScreens[CurrentIndex].Show(playingComplete);
            EnabledSubScreens[CurrentIndex].OnScreenOpened();
        }
        else
        {
            playingComplete();
        }
    }

    public virtual void Hide(Action playingComplete)
    {
        if (IsActive)
        {
            // OnScreenClosed runs before Hide, so the subscreen sees the close while still active.
            EnabledSubScreens[CurrentIndex].OnScreenClosed();
            EnabledSubScreens[CurrentIndex].Hide(playingComplete);

            IsActive = false;
            
        }
        else
        {
            playingComplete();
        }
    }

    public virtual void NavigateNext()
    {
        // At the last index nothing happens and no callback fires.
        if (CurrentIndex + 1 < EnabledSubScreens.Count)
        {
           EnabledSubScreens[CurrentIndex].Hide(PreviousScreenAnimationComplete);
        }
    }

    private void PreviousScreenAnimationComplete()
    {
        // The index only changes after the current subscreen reports that its hide finished, so
        // the old index is used to hide and the new one to show.
        CurrentIndex++;
        EnabledSubScreens[CurrentIndex].Show(EndTransition);
    }

    public virtual void NavigatePrevious()
    {
        if (CurrentIndex > 0)
        {
            EnabledSubScreens[CurrentIndex].Hide(NextScreenAnimationComplete);
        }
    }

    private void NextScreenAnimationComplete()
    {
        CurrentIndex--;
        EnabledSubScreens[CurrentIndex].Show(EndTransition);
    }

    protected void BeginTransition()
    {
        isTransitioning = true;
    }

    protected void EndTransition()
    {
        isTransitioning = false;
    }

    public void ResetSubScreens()
    {
        // Resets every subscreen in m_subScreens, enabled or not, but leaves CurrentIndex alone,
        // so the next Show reopens the same position.
        IsActive = false;

        for (int i = 0; i < m_subScreens.Count; i++)
        {
            m_subScreens[i].ForceDeactivate();
        }
    }
}
