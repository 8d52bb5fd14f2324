using UnityEngine;

namespace Pelnevia.Downhill.UI.Screens
{
    /// <summary>
    /// The studio logo screen. Its namespace is where ScreenManager looks up the screen class of
    /// each screen state by name.
    /// </summary>
    public class SplashScreen : BaseScreen
    {
        [SerializeField]
        private FadeGroup m_logo;

        protected override void BuildContent()
        {
            // The logo is part of the prefab; it starts transparent (FadeGroup.Start).
            m_logo.SetVisible(true);
        }

        protected override void OnBeforeShow()
        {
            m_logo.FadeIn();
        }

        protected override void OnBeforeHide()
        {
            m_logo.FadeOut();
        }
    }
}
