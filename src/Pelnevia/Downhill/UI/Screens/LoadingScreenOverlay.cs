/*
 * Runs a loading overlay that appears instantly and fades out later. Begin clears the sprite on
 * the first show and uses m_loadingScreenImage on later shows. It then tweens the group's alpha to
 * 1 with zero duration. End waits 10 seconds before fading alpha to 0 over m_fadeDuration. When
 * the fade ends, raycast blocking and interactability are set from the final alpha. Both tweens go
 * through the same fadeout handle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Pelnevia.Downhill.UI.Screens
{
    public class LoadingScreenOverlay : MonoBehaviour, IRaceState
    {
        #region Variables

        [Range(0, 3)]
        [SerializeField]
        private int m_priority = 3;

        [SerializeField]
        private Image m_image;

        [SerializeField]
        private Sprite m_loadingScreenImage;

        [SerializeField]
        private float m_fadeDuration = 1.0f;

        private CanvasGroup _group;
        Tween fadeout;

        #endregion

        #region Cached Variables

        private bool firstShow = true;

        #endregion

        #region Properties

        public bool IsBlocking
        {
            get;
            private set;
        }

        public bool IsVisible
        {
            get;
            private set;
        }

        public int Priority
        {
            get { return m_priority; }
        }

        #endregion

        #region Methods

        private void Awake()
        {
            _group = GetComponent<CanvasGroup>();
        }

        public void Begin()
        {
            if (firstShow)
            {
                m_image.sprite = null;
            }
            else
            {
                m_image.sprite = m_loadingScreenImage;
            }

            firstShow = false;

            // Arguments are handle, start, target and duration, so a 0 duration makes the overlay
            // fully opaque at once.
            fadeout = TweenFactory.Animate(fadeout, _group.alpha, 1.0f, 0.0f, AlphaUpdate, EaseCurves.Smooth);
        }

        public void End()
        {
            GameTime.Delay(StartFadeOut, 10);
        }

        void AlphaUpdate(float value)
        {
            _group.alpha = value;
        }

        private void ClearFadeOut()
        {
            // After a full fade to 0 the alpha is below 0.5, so the group stops blocking raycasts
            // and ignores input.
            _group.blocksRaycasts = _group.alpha > .5f;
            _group.interactable = _group.alpha > .5f;
        }

        private void StartFadeOut()
        {
            // The fade starts from the current alpha, so a partly faded group continues from where
            // it is.
            fadeout = TweenFactory.Animate(fadeout, _group.alpha, 0.0f, m_fadeDuration, AlphaUpdate, ClearFadeOut, EaseCurves.Smooth);
        }

        #endregion
    }
}
