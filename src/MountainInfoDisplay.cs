/*
 * Shows the selected mountain's name, location and height, filling the texts from the mountain
 * manager and animating them with tweens. AnimateIn refreshes the three texts, then slides and
 * fades them in. AnimateOut fades them out. SlideInFromOffset moves only the name while refreshing
 * all the texts.
 */
using DG.Tweening;
using Google2u;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MountainInfoDisplay : MonoBehaviour
{
    [SerializeField]
    public TextMeshProUGUI m_mountainName;
    [SerializeField]
    public TextMeshProUGUI m_mountainLocation;
    [SerializeField]
    public TextMeshProUGUI m_mountainHeight;
    [SerializeField]
    public Image m_mountainScore;
    [SerializeField]
    public TextMeshProUGUI m_mountainScoreText;

    
    /// <summary>
    /// Text is set first, then everything is snapped invisible and shifted left by widthOffset
    /// before sliding back to 0 over the duration.
    /// </summary>
    public void AnimateIn(float widthOffset, float duration, Ease ease)
    {
        ChangeText();
        
        m_mountainName.DOFade(0f,0f);
        m_mountainLocation.DOFade(0f,0f);
        m_mountainHeight.DOFade(0f,0f);

        m_mountainName.rectTransform.DOAnchorPosX(-widthOffset, 0f);
        m_mountainLocation.rectTransform.DOAnchorPosX(-widthOffset, 0f);
        m_mountainHeight.rectTransform.DOAnchorPosX(-widthOffset, 0f);


        // Activation comes after the start pose is set, so the tweens below begin from alpha 0 and
        // x of minus widthOffset; a widthOffset of 200 starts each text at -200.
        gameObject.SetActive(true);


        m_mountainName.DOFade(1, duration).SetEase(ease);
        m_mountainLocation.DOFade(1, duration).SetEase(ease);
        m_mountainHeight.DOFade(1, duration).SetEase(ease);
        
        m_mountainName.rectTransform.DOAnchorPosX(0f, duration).SetEase(ease);
        m_mountainLocation.rectTransform.DOAnchorPosX(0f, duration).SetEase(ease);
        m_mountainHeight.rectTransform.DOAnchorPosX(0f, duration).SetEase(ease);
    }
    
    public void AnimateOut(float duration, Ease ease)
    {
        
         // Only alpha changes here; position and the active state stay as they were.
         m_mountainName.DOFade(0f, duration).SetEase(ease);
         m_mountainLocation.DOFade(0f, duration).SetEase(ease);
         m_mountainHeight.DOFade(0f, duration).SetEase(ease);
    }

    public void SlideInFromOffset(int widthOffset, float duration, Ease ease)
    {
        // Only the name moves; location and height get new text in place without a slide.
        m_mountainName.rectTransform.DOAnchorPosX(-widthOffset, 0f);

        m_mountainName.rectTransform.DOAnchorPosX(0f, duration).SetEase(ease);
        
        ChangeText();
        
        
    }
    
    private void ChangeText()
    {

        // Each line reads the selected mountain again and localizes the string form of its key.
        m_mountainName.text = LocalizationManager.Localize(MountainManager.GetSelectedMountain().mountainInfo.m_mountainNameLocaKey.ToString());
        m_mountainLocation.text = LocalizationManager.Localize(MountainManager.GetSelectedMountain().mountainInfo.m_locationNameLocaKey.ToString());
        // Height is the raw number plus a localized unit, so a height of 2500 shows as 2500, a
        // space and the meters text.
        m_mountainHeight.text = MountainManager.GetSelectedMountain().mountainInfo.m_height.ToString() + " " + LocalizationManager.Localize("GENERIC_METERS");
    }
}
