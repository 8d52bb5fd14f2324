using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Pelnevia.Framework.EventSystem;
using EventType_ScreenState = Pelnevia.Framework.EventSystem.EventType_ScreenState;

namespace Pelnevia.Downhill.UI.Screens
{
    /// <summary>
    /// Pause menu that cycles through the sections enabled globally, each holding its own
    /// sub-screens.
    /// </summary>
    public class GameMenuScreen : BaseScreen
    {
        [SerializeField]
        private List<GameMenuSection> m_gameMenuSubMenus;

        [SerializeField]
        private MountainResultPanel m_gameMenuAnimations;

        [SerializeField]
        private FadeGroup m_controlsAnimations;

        [SerializeField]
        private bool m_hideBackButton = false;

        int currentIndex = 0;

        bool transitioning = false;

        bool updateDescription = false;

        List<GameMenuSection> enabledSubMenus = new List<GameMenuSection>();

        protected override void BuildContent()
        {
            if (m_gameMenuSubMenus.Count > 0)
            {
                for (int i = 0; i < m_gameMenuSubMenus.Count; i++)
                {
                    // Only globally enabled sections are kept, and every index in this class
                    // refers to this filtered list.
                    if (m_gameMenuSubMenus[i].GlobalEnabled)
                    {
                        enabledSubMenus.Add(m_gameMenuSubMenus[i]);
                    }
                }
            }

            // Content is built only for sub-screens of the kept sections.
            for (int i = 0; i < enabledSubMenus.Count; i++)
            {
                for (int j = 0; j < enabledSubMenus[i].EnabledSubScreens.Count; j++)
                {
                    enabledSubMenus[i].EnabledSubScreens[j].Initialize();
                }
            }
        }

        protected override void OnBeforeShow()
        {
            //Reset every sub menu
            ResetSubScreens();

            //Show current index menu
            GoToMenu(currentIndex);

            // Cleared so that a later GoToMenu call with the same index still runs a transition.
            updateDescription = false;

            //Show controls
            if (!m_hideBackButton)
            {
                m_controlsAnimations.FadeIn();
            }
        }

        protected override void OnBeforeHide()
        {
            //Hide the current show menu
            HideMenu(new Action(EndTransition));

            //Hide the controls
            m_controlsAnimations.FadeOut();

            // The hide passes EndTransition as its callback, so the next show is not blocked by
            // the transitioning flag.
            updateDescription = false;

            //Reset the index
            currentIndex = 0;
        }

        #region Methods
        /// <summary>
        /// Press the next sub menu button.
        /// </summary>
        public void OnNextMenuButton()
        {
            //Cycle to the next menu option
            NextMenu();
        }

        /// <summary>
        /// Cycles to the next sub menu.
        /// </summary>
        void NextMenu()
        {
            //Advance the index if not at end
            if (currentIndex < enabledSubMenus.Count - 1)
            {
                // Wraps around: from the last section back to index 0.
                GoToMenu(currentIndex + 1);
            }
            //Otherwise reset back to the first index
            else
            {
                GoToMenu(0);
            }
        }

        /// <summary>
        /// Press the previous sub menu button.
        /// </summary>
        public void OnPreviousMenuButton()
        {
            //Cycle to the previous sub menu
            PreviousMenu();
        }

        /// <summary>
        /// Cycles to the previous menu.
        /// </summary>
        private void PreviousMenu()
        {
            //Go to the previous index, if not at the first
            if (currentIndex > 0)
            {
                GoToMenu(currentIndex - 1);
            }
            //Otherwise, loop back to the end
            else
            {
                // From the first section this wraps to the last; an empty list would give -1.
                GoToMenu(enabledSubMenus.Count - 1);
            }
        }

        /// <summary>
        /// Goes to the specified sub menu index.
        /// </summary>
        /// <param name="index">The sub menu index to switch to.</param>
        void GoToMenu(int index)
        {
            //Make sure we are not already at the same index
            if (index != currentIndex || !updateDescription)
            {
                //Cancel logic if already transitioning
                if (!transitioning)
                {
                    updateDescription = true;
                    BeginTransition();

                    //Get the current index
                    int oldIndex = currentIndex;
                    currentIndex = index;

                    //Animate menu change
                    HideMenu(oldIndex, new Action(ShowCurrentMenu));
                }
            }
        }

        private void ShowCurrentMenu()
        {
            // EndTransition runs when the show completes, which allows the next menu change.
            enabledSubMenus[currentIndex].Show(new Action(EndTransition));
            m_gameMenuAnimations.SetDarkBackground(enabledSubMenus[currentIndex].HasDarkBackground);
        }

        /// <summary>
        /// Hides the current sub menu.
        /// </summary>
        void HideMenu(Action act)
        {
            HideMenu(currentIndex, act);
        }

        void HideMenu(int i, Action act)
        {
            enabledSubMenus[i].Hide(act);
        }

        void BeginTransition()
        {
            transitioning = true;
        }

        void EndTransition()
        {
            transitioning = false;
        }

        void ResetSubScreens()
        {
            if (enabledSubMenus.Count > 0)
            {
                for (int i = 0; i < enabledSubMenus.Count; i++)
                {
                    enabledSubMenus[i].ResetSubScreens();
                }
            }
        }

        public virtual void OnBack()
        {
            GameMenuSection section = enabledSubMenus[currentIndex];

            // Back steps within the section first, then to the previous section, and only at the
            // very start closes the menu.
            if (section.CurrentIndex > 0)
            {
                section.NavigatePrevious();
            }
            else if (currentIndex > 0)
            {
                PreviousMenu();
            }
            else
            {
                EventBus.Trigger(EventType_ScreenState.MenuScreen_Back);
            }
        }

        public virtual void OnNext()
        {
            GameMenuSection section = enabledSubMenus[currentIndex];

            // Next steps through sub-screens first, then sections, and after the last one opens
            // options.
            if (section.CurrentIndex < section.EnabledSubScreens.Count - 1)
            {
                section.NavigateNext();
            }
            else if (currentIndex < enabledSubMenus.Count - 1)
            {
                NextMenu();
            }
            else
            {
                GameFlowManager2.OpenOptions();
            }
        }

        #endregion
    }
}
