/*
 * Base for one page inside a menu section. It switches its object on or off, tracks that in
 * m_isActive, and writes its title to the MountainResultPanel found among its parents. Initialize
 * must run before Show, because RefreshTitle uses that panel.
 */
using System;
using Google2u;
using UnityEngine;
using UnityEngine.Serialization;

namespace Pelnevia.Downhill.UI.Screens
{
    [Serializable]
    public abstract class GameMenuSubScreen : MonoBehaviour
    {
        [FormerlySerializedAs("m_includeInBuild")]
        [SerializeField] private bool m_globalEnabled = false;
        [SerializeField] private LocalizationTable.rowIds m_locaID;
        [SerializeField] protected ScreenAnimator m_screenAnimations = null;

        public MountainResultPanel m_gameMenuAnimations;
        protected bool m_isActive;

        public string GetLocaString => LocalizationManager.Localize(m_locaID.ToString());

        public bool IsGlobalEnabled => m_globalEnabled;

        public virtual void Initialize()
        {
            gameObject.SetActive(false);
            m_gameMenuAnimations = GetComponentInParent<MountainResultPanel>();
        }

        /// <summary>
        /// The title is refreshed on every Show, even when already active, and the callback runs at
        /// once in both branches.
        /// </summary>
        public virtual void Show(Action playingComplete)
        {
            RefreshTitle();
            
            if (!m_isActive)
            {
                gameObject.SetActive(true);
                m_isActive = true;
                playingComplete();
            }

            else
            {
                playingComplete();
            }
        }

        public virtual void Hide(Action playingComplete)
        {
            // Hide is unconditional and calls back immediately, unlike Show, which checks
            // m_isActive.
            gameObject.SetActive(false);
            m_isActive = false;
            playingComplete();
        }

        public virtual void OnScreenOpened() { }

        public virtual void OnScreenClosed() { }

        public virtual void RefreshTitle()
        {
            // Passes the enum name of m_locaID as the header and clears the subheader, which
            // subclasses may then overwrite.
            m_gameMenuAnimations.SetHeader(m_locaID.ToString());
            m_gameMenuAnimations.SetSubheader(string.Empty);
        }

        public void ForceDeactivate()
        {
            m_isActive = false;
            gameObject.SetActive(false);
        }
    }
}
