/*
 * Cross-fades the selected mountain's preview picture between two stacked images, with
 * m_imageOneActive tracking which one is visible. It also fades the backdrop and a mode
 * description in and out. OnShow resets to image one, ChangeRoute swaps to the other image, and
 * OnHide fades everything out and switches the object off at the end. MoveLeft and MoveRight shift
 * the backdrop between two anchor layouts.
 */
using DG.Tweening;
using Google2u;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;


public class MountainPreviewDisplay : MonoBehaviour
{
    [SerializeField] private Image m_background = null;
    [SerializeField] private Image m_previewImage_1 = null;
    [SerializeField] private Image m_previewImage_2 = null;
    [SerializeField] private Image m_modeDisplayBackground = null;
    [SerializeField] private TextMeshProUGUI m_modeDisplayText = null;
    [SerializeField] private float m_fadeInTime;
    [SerializeField] private float m_fadeOutTime;
    [SerializeField] private float m_changeTime;
    
    private bool m_imageOneActive = false;


    public void ChangeRoute()
    {

        // The new sprite goes into the hidden image, which fades in while the visible one fades
        // out over m_changeTime; then the flag flips.
        if (m_imageOneActive)
        {
            m_previewImage_1.DOFade(0f, m_changeTime);
            m_previewImage_2.sprite = MountainManager.GetSelectedMountain().mountainInfo.m_previewImage;
            m_previewImage_2.DOFade(1f, m_changeTime);

            m_imageOneActive = false;
        }
        else if (!m_imageOneActive)
        {
            m_previewImage_2.DOFade(0f, m_changeTime);
            m_previewImage_1.sprite = MountainManager.GetSelectedMountain().mountainInfo.m_previewImage;
            m_previewImage_1.DOFade(1f, m_changeTime);

            m_imageOneActive = true;
        }
    }

    public void OnShow()
    {
        
        gameObject.SetActive(true);

        // Image one is always the starting image here, whatever the flag held before.
        m_previewImage_1.sprite = MountainManager.GetSelectedMountain().mountainInfo.m_previewImage;

        m_previewImage_1.DOFade(1f, m_fadeInTime);
        m_previewImage_2.DOFade(0f, 0f);
        m_background.DOFade(1f, m_fadeInTime);

        m_imageOneActive = true;
    }

    public void OnHide()
    {
        if (m_imageOneActive)
        {
            // The image that is already hidden is snapped to 0, and only the visible one is faded.
            m_previewImage_2.DOFade(0f, 0f);
            m_previewImage_1.DOFade(0f, m_fadeOutTime);
        }

        else if (!m_imageOneActive)
        {
            m_previewImage_1.DOFade(0f, 0f);
            m_previewImage_2.DOFade(0f, m_fadeOutTime);
        }

        m_background.DOFade(0f, m_fadeOutTime);
        m_modeDisplayBackground.DOFade(0f, m_fadeOutTime);
        // The whole object switches off when the mode text fade ends, after m_fadeOutTime.
        m_modeDisplayText.DOFade(0f, m_fadeOutTime).OnComplete(Deactivate);
    }

    public void MoveLeft()
    {
        // The anchors span 0 to 0.63 of the parent width here and 0.37 to 1 in MoveRight. The
        // 64-unit shift is relative, so two MoveLeft calls in a row move the backdrop by 128.
        m_background.rectTransform.DOAnchorMax(new Vector2(0.63f, 1),.5f);
        m_background.rectTransform.DOAnchorMin(new Vector2(0f, 1), .5f);
        m_background.rectTransform.DOBlendableLocalMoveBy(new Vector3(64f, 0f,0f), .5f);

    }

    public void MoveRight()
    {
        m_background.rectTransform.DOAnchorMax(new Vector2(1, 1), .5f);
        m_background.rectTransform.DOAnchorMin(new Vector2(.37f, 1), .5f);
        m_background.rectTransform.DOBlendableLocalMoveBy(new Vector3(-64f, 0f, 0f), .5f);
    }

    public void ShowModeDescription(string locaKey)
    {
        m_modeDisplayBackground.gameObject.SetActive(true);
        m_modeDisplayText.text = LocalizationManager.Localize(locaKey);

        // Alpha is set back to 1 at once, since OnHide leaves both at 0.
        m_modeDisplayBackground.DOFade(1f, 0f);
        m_modeDisplayText.DOFade(1f, 0f);
    }

    public void HideModeDescription()
    {
        m_modeDisplayBackground.gameObject.SetActive(false);
    }

    private void Deactivate()
    {
        gameObject.SetActive(false);
    }
}
