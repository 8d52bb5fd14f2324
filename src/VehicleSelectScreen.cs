/*
 * Lets the player browse the unlocked vehicles, shows each one's name and stat bars, and swaps the
 * in-scene player bike to match. Show loads the list and starts at the saved active vehicle. A
 * coroutine waits for a scene object named PlayerPosition before placing the bike. Each Next or
 * Previous step both previews and confirms, and Hide writes the confirmed vehicle back to the
 * profile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Pelnevia.Downhill;
using Pelnevia.Downhill.Config;
using Pelnevia.Downhill.UI.Screens;
using Pelnevia.Downhill.Vehicle.Configuration;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VehicleSelectScreen : GameMenuSubScreen
{
    [SerializeField] private Slider m_stabilityDisplay = null;
    [SerializeField] private Slider m_agilityDisplay = null;
    [SerializeField] private Slider m_sprintingDisplay = null;
    [SerializeField] private Slider m_suspensionDisplay = null;
    [SerializeField] private Slider m_accelerationDisplay = null;
    [SerializeField] private Slider m_gripDisplay = null;
    [SerializeField] private TextMeshProUGUI m_bikeNameDisplay = null;
    [SerializeField] private Transform m_playerPosition = null;

    List<VehicleConfiguration> m_vehicleVariations = null;
    private int m_bikeVariation;
    private int m_confirmedBikeVariation;
    private Coroutine m_lookForPlayerPositionRoutine;

    public override void Initialize() 
    {
        // Unlike the base Initialize, this leaves the object's active state alone and only looks
        // up the header panel.
        m_gameMenuAnimations = GetComponentInParent<MountainResultPanel>();
    }

    public override void Show(Action playingComplete)
    {
        gameObject.SetActive(true);
        RefreshTitle();

        m_screenAnimations.Show(playingComplete);
        // The list holds only vehicles that pass the profile's unlock check.
        m_vehicleVariations = GameConfig.ActiveConfig.vehicleDB.GetVehicles(SettingsManager.ProfileStore.Profile.Unlock.IsUnlocked);
        // Reopening starts from the last confirmed variant, the saved active vehicle, rather than
        // from the first entry.
        m_confirmedBikeVariation = Mathf.Max(0, m_vehicleVariations.FindIndex(vehicle => vehicle.ID == SettingsManager.ProfileStore.Profile.Customization.ActiveVehicle));
        // The browsed index starts equal to the confirmed one; when the saved ID was missing,
        // FindIndex returned -1, which was clamped to 0 above, so this is the first vehicle.
        m_bikeVariation = m_confirmedBikeVariation;
        ChangeBikeProperties(m_bikeVariation);
        m_lookForPlayerPositionRoutine = StartCoroutine(LookForPlayerPositionObject());
    }

    private IEnumerator LookForPlayerPositionObject()
    {
        GameObject playerPositionObject;
        // Polls once per frame until the marker exists, then places the bike once and ends; Hide
        // stops the routine if it is still waiting.
        while (true)
        {
            playerPositionObject = GameObject.Find("PlayerPosition");
            if (playerPositionObject != null)
            {
                m_playerPosition = playerPositionObject.transform;
                SetPosition();
                yield break;
            }

            yield return null;
        }
    }
    

    public override void Hide(Action playingComplete)
    {
        // The confirmed index is what gets saved, not the one being browsed.
        SettingsManager.ProfileStore.Profile.Customization.ActiveVehicle = m_vehicleVariations[m_confirmedBikeVariation].ID;
        m_screenAnimations.Hide(playingComplete);
        m_isActive = false;
        if (m_lookForPlayerPositionRoutine != null)
        {
            StopCoroutine(m_lookForPlayerPositionRoutine);
            m_lookForPlayerPositionRoutine = null;
        }
    }

    private void SetPosition()
    {
        // The profile is updated before the player is deactivated and given a new vehicle; then
        // its active root is moved onto the marker's position and rotation.
        SettingsManager.ProfileStore.Profile.Customization.ActiveVehicle = m_vehicleVariations[m_bikeVariation].ID;
        PlayerManager.FirstPlayer.Deactivate();
        PlayerManager.FirstPlayer.LoadNewVehicle();
        PlayerManager.FirstPlayer.Controller.ActiveRoot.position = m_playerPosition.position;
        PlayerManager.FirstPlayer.Controller.ActiveRoot.rotation = m_playerPosition.rotation;
    }

    public override void RefreshTitle()
    {
        // The base call sets the header and clears the subheader, which this then replaces with
        // the mountain name, a dash and the route name.
        base.RefreshTitle();

        Mountain mountain = MountainManager.GetSelectedMountain();

        string mountainAndRouteHeader = LocalizationManager.Localize(mountain.mountainInfo.m_mountainNameLocaKey) + " - " + LocalizationManager.Localize(mountain.GetTrackRoute(MountainManager.SelectedTrackRoute).NameLocakey);

        m_gameMenuAnimations.SetSubheader(mountainAndRouteHeader);
    }

    public void NextBike()
    {
        // Wraps around: with 3 vehicles, index 2 goes to 0.
        if (m_bikeVariation + 1 < m_vehicleVariations.Count)
        {
            m_bikeVariation++;
        }
        else
        {
            m_bikeVariation = 0;
        }

        ChangeBikeProperties(m_bikeVariation);   
        ConfirmBike();
    }

    public void PreviousBike()
    {
        // Wraps the other way: with 3 vehicles, index 0 goes to 2.
        if (m_bikeVariation - 1 >= 0)
        {
            m_bikeVariation--;
        }
        else
        {
            m_bikeVariation = m_vehicleVariations.Count - 1;
        }
        
        // ChangeBikeProperties colours the name against the old confirmed index, so ConfirmBike
        // then sets it green and respawns the bike.
        ChangeBikeProperties(m_bikeVariation);
        ConfirmBike();
    }

    private void ConfirmBike()
    {
        m_confirmedBikeVariation = m_bikeVariation;
        m_bikeNameDisplay.color = ColorPalette.AccentGreen;
        SetPosition();
    }
    
    private void ChangeBikeProperties(int bikeVariation)
    {
        VehicleConfiguration vehicle = m_vehicleVariations[bikeVariation];
        m_bikeNameDisplay.text = LocalizationManager.Localize(vehicle.nameLocaKey);

        // Green marks the confirmed vehicle, white any other being browsed.
        if (bikeVariation == m_confirmedBikeVariation)
            m_bikeNameDisplay.color = ColorPalette.AccentGreen;
        else
            m_bikeNameDisplay.color = ColorPalette.White;

        // Each bar tweens to its value over a quarter second; the suspension bar is fed from
        // m_jumping.
        m_stabilityDisplay.DOValue(vehicle.displayProperties.m_stability, .25f);
        m_agilityDisplay.DOValue(vehicle.displayProperties.m_agility, .25f);
        m_sprintingDisplay.DOValue(vehicle.displayProperties.m_sprinting, .25f);
        m_suspensionDisplay.DOValue(vehicle.displayProperties.m_jumping, .25f);
        m_accelerationDisplay.DOValue(vehicle.displayProperties.m_acceleration, .25f);
        m_gripDisplay.DOValue(vehicle.displayProperties.m_grip, .25f);
    }
}
