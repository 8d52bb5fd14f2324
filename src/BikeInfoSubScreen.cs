/*
 * Screen animator for a bike info panel. It switches its own object, the name text and the info
 * image on or off together, and fades the control hints group in or out. Both methods call
 * playingComplete right away, before any fade ends.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BikeInfoSubScreen : ScreenAnimator
{
    [SerializeField] private TextMeshProUGUI m_bikeNameDisplay = null;
    [SerializeField] private Image m_bikeInformationDisplay = null;
    [SerializeField] private FadeGroup m_controlsDisplays = null;

    public override void Show(Action playingComplete)
    {
        gameObject.SetActive(true);
        m_bikeNameDisplay.gameObject.SetActive(true);
        m_bikeInformationDisplay.gameObject.SetActive(true);
        m_controlsDisplays.FadeIn();
        playingComplete();
    }

    public override void Hide(Action playingComplete)
    {
        gameObject.SetActive(false);
        m_bikeNameDisplay.gameObject.SetActive(false);
        m_bikeInformationDisplay.gameObject.SetActive(false);
        m_controlsDisplays.FadeOut();
        playingComplete();
    }
}
