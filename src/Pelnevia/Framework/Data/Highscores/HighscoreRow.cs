using System.Collections;
using Pelnevia.Framework.Social;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Pelnevia.Framework.Data.Highscores
{
    /// <summary>
    /// One row of the highscore list: rank, player name and badge, time, vehicle and an extra
    /// text. ShowRow and HideRow fade it; isVisible turns it on or off at once.
    /// </summary>
    public class HighscoreRow : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI m_rankText;
        [SerializeField]
        private TextMeshProUGUI m_playerNameText;
        [SerializeField]
        private TextMeshProUGUI m_timeText;
        [SerializeField]
        private TextMeshProUGUI m_vehicleNameText;
        [SerializeField]
        private TextMeshProUGUI m_extraText;
        [SerializeField]
        private Image m_icon;

        private CanvasGroup m_group;

        /// <summary>
        /// The player id of the entry shown in this row.
        /// </summary>
        public string id { get; set; }

        public bool isVisible
        {
            set { gameObject.SetActive(value); }
        }

        public string rank
        {
            set { m_rankText.text = value; }
        }

        public string playerName
        {
            set { m_playerNameText.text = value; }
        }

        public string timeText
        {
            set { m_timeText.text = value; }
        }

        public string vehicleName
        {
            set { m_vehicleNameText.text = value; }
        }

        public string extraText
        {
            set { m_extraText.text = value; }
        }

        /// <summary>
        /// The badge sprite is looked up by the icon provider and shown once it is there; None (or
        /// a badge without a sprite) shows no icon.
        /// </summary>
        public UserLeaderboardIcon icon
        {
            set
            {
                m_icon.enabled = false;
                LeaderboardIconProvider.RequestIcon(value, (sprite) =>
                {
                    m_icon.sprite = sprite;
                    m_icon.enabled = sprite != null && value != UserLeaderboardIcon.None;
                });
            }
        }

        public void SetRowColor(Color color)
        {
            m_rankText.color = color;
            m_playerNameText.color = color;
            m_timeText.color = color;
            m_vehicleNameText.color = color;
            m_extraText.color = color;
        }

        public void ShowRow(float fadeDuration)
        {
            gameObject.SetActive(true);
            StopAllCoroutines();
            StartCoroutine(FadeTo(1f, fadeDuration));
        }

        public void HideRow(float fadeDuration)
        {
            if (!gameObject.activeInHierarchy)
            {
                Group.alpha = 0f;
                return;
            }
            StopAllCoroutines();
            StartCoroutine(FadeTo(0f, fadeDuration));
        }

        private CanvasGroup Group
        {
            get
            {
                if (m_group == null)
                {
                    m_group = GetComponent<CanvasGroup>();
                    if (m_group == null)
                    {
                        m_group = gameObject.AddComponent<CanvasGroup>();
                    }
                }
                return m_group;
            }
        }

        private IEnumerator FadeTo(float target, float duration)
        {
            float from = Group.alpha;
            float elapsed = 0f;
            while (elapsed < duration)
            {
                Group.alpha = Mathf.Lerp(from, target, elapsed / duration);
                yield return null;
                elapsed += Time.unscaledDeltaTime;
            }
            Group.alpha = target;
        }
    }
}
